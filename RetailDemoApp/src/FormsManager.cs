/*
 * Owns one long-lived instance of every screen and switches between them by FormName, so only the
 * current form is shown while the others stay hidden with their state intact. The constructor
 * creates all forms, registers them in a lookup table and subscribes to the session's
 * handheld-disconnect event. ShowForm swaps visibility and records the previous screen, and the
 * disconnect handler routes back to the wait screen. The constructor needs
 * Program.Controller.Session to exist, and Dispose releases the forms and the subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Obrovan.HandheldApi;

namespace RetailDemoApp
{
    public class FormsManager : IDisposable
    {
        public FormName CurrentForm { get; private set; }
        public FormName PreviousForm { get; private set; }

        /// <summary>
        /// Maps each of the ten FormName values to its form; ShowForm and GetCurrentForm index it
        /// directly, so a value not registered here would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<FormName, Form> forms = new Dictionary<FormName, Form>();

        private frmRetailDemo inventory;
        private frmRetailDemo highVolumeInventory;
        private frmMonitor monitor;
        private frmBarcode barcode;
        private frmReadSingle read;
        private frmWriteEPC write;
        private frmBatteryLife battery;
        private frmNFCCard nfcCard;
        private frmWaitScreen waitScreen;
        private frmDetectorSettings detectorSettings;

        public FormsManager()
        {
            // Both inventory screens share frmRetailDemo and differ only in the constructor flag.
            inventory = new frmRetailDemo(false);
            highVolumeInventory = new frmRetailDemo(true);
            monitor = new frmMonitor();
            barcode = new frmBarcode();
            read = new frmReadSingle();
            write = new frmWriteEPC();
            battery = new frmBatteryLife();
            nfcCard = new frmNFCCard();
            detectorSettings = new frmDetectorSettings();
            waitScreen = new frmWaitScreen();

            inventory.Text = Program.ApplicationName;
            highVolumeInventory.Text = Program.ApplicationName;
            monitor.Text = Program.ApplicationName;
            barcode.Text = Program.ApplicationName;
            read.Text = Program.ApplicationName;
            write.Text = Program.ApplicationName;
            battery.Text = Program.ApplicationName;
            nfcCard.Text = Program.ApplicationName;
            detectorSettings.Text = Program.ApplicationName;
            waitScreen.Text = Program.ApplicationName;

            forms.Add(FormName.Inventory, inventory);
            forms.Add(FormName.HighVolumeInventory, highVolumeInventory);
            forms.Add(FormName.Monitor, monitor);
            forms.Add(FormName.Barcode, barcode);
            forms.Add(FormName.Read, read);
            forms.Add(FormName.Write, write);
            forms.Add(FormName.Battery, battery);
            forms.Add(FormName.NFCCard, nfcCard);
            forms.Add(FormName.DetectorSettings, detectorSettings);
            forms.Add(FormName.WaitScreen, waitScreen);

            // Starts on the wait screen, with Inventory recorded as the previous screen before any
            // switch has happened.
            this.CurrentForm = FormName.WaitScreen;
            this.PreviousForm = FormName.Inventory;
            Program.Controller.Session.OnSessionHandheldDisconnect += new EventHandler<EventArgs>(Session_OnSessionHandheldDisconnect);
        }

        public Form GetCurrentForm()
        {
            return forms[CurrentForm];
        }

        public void ShowForm(FormName formName)
        {
            // Without this check, showing and then hiding the same form would leave nothing
            // visible and overwrite PreviousForm with the current screen.
            if (formName == this.CurrentForm)
                return;

            forms[formName].Show();
            forms[this.CurrentForm].Hide();

            this.PreviousForm = this.CurrentForm;
            this.CurrentForm = formName;
        }

        public void Dispose()
        {
            inventory.Dispose();
            highVolumeInventory.Dispose();
            monitor.Dispose();
            barcode.Dispose();
            read.Dispose();
            write.Dispose();
            battery.Dispose();
            nfcCard.Dispose();
            detectorSettings.Dispose();
            waitScreen.Dispose();

            // Removal uses a new delegate to the same method, which .NET matches by target and
            // method, so it detaches the handler added in the constructor.
            if (Program.Controller.Session != null)
                Program.Controller.Session.OnSessionHandheldDisconnect -= new EventHandler<EventArgs>(Session_OnSessionHandheldDisconnect);
        }

        private void Session_OnSessionHandheldDisconnect(object sender, EventArgs e)
        {
            // BeginInvoke queues ShowForm to run on the thread that owns the wait screen and
            // returns without waiting for the switch.
            waitScreen.BeginInvoke(new ShowFormDelegate(ShowForm), FormName.WaitScreen);
        }

        private delegate void ShowFormDelegate(FormName formName);
    }

    public enum FormName
    {
        Inventory,
        HighVolumeInventory,
        Monitor,
        Barcode,
        Read,
        Write,
        Battery,
        DetectorSettings,
        NFCCard,
        WaitScreen
    }
}
