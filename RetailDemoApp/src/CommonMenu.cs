/*
 * Builds the application's main menu: a single top-level "Menu" entry whose submenu lists the
 * feature screens, a separator and Exit. Each screen item's click handler asks the shared
 * Program.Manager to switch to the matching FormName, so the menu holds no navigation state of its
 * own. Exit ends the application. Forms create their own instance and may drop items by index,
 * which relies on the order in which the constructor adds them.
 */
using System;
using System.Windows.Forms;

namespace RetailDemoApp
{
    /// <summary>
    /// Derives from MainMenu so an instance can be assigned directly to a form's Menu property, as
    /// frmBatteryLife does.
    /// </summary>
    internal class CommonMenu : MainMenu
    {
        #region Variabelen

        /// <summary>
        /// Sole top-level item; every other item is added beneath it, so callers reach them through
        /// MenuItems[0].
        /// </summary>
        private MenuItem mainMenu = new MenuItem();

        private MenuItem inventory = new MenuItem();
        private MenuItem highVolumeInventory = new MenuItem();
        private MenuItem monitor = new MenuItem();
        private MenuItem barcode = new MenuItem();
        private MenuItem nfcCard = new MenuItem();
        private MenuItem readSingle = new MenuItem();
        private MenuItem write = new MenuItem();
        private MenuItem battery = new MenuItem();
        private MenuItem detectorSettings = new MenuItem();
        /// <summary>
        /// Its text is "-", which Windows Forms draws as a separator line rather than a clickable
        /// entry; it gets no click handler.
        /// </summary>
        private MenuItem empty = new MenuItem();
        private MenuItem exit = new MenuItem();

        #endregion

        public CommonMenu()
        {
            this.mainMenu.Text = "Menu";

            this.inventory.Text = "Inventory";
            this.highVolumeInventory.Text = "High Volume Inventory";
            this.monitor.Text = "Monitor";
            this.barcode.Text = "Barcode";
            this.nfcCard.Text = "NFC Card";
            this.readSingle.Text = "Read Single";
            this.write.Text = "Write";
            this.battery.Text = "Battery";
            this.detectorSettings.Text = "Detector settings";
            this.empty.Text = "-";
            this.exit.Text = "Exit";

            this.inventory.Click += new EventHandler(_inventory_Click);
            this.highVolumeInventory.Click += new EventHandler(highVolumeInventory_Click);
            this.monitor.Click += new EventHandler(_monitor_Click);
            this.barcode.Click += new EventHandler(_barcode_Click);
            this.nfcCard.Click += new EventHandler(_NFCCard_Click);
            this.readSingle.Click += new EventHandler(_readSingle_Click);
            this.write.Click += new EventHandler(_write_Click);
            this.battery.Click += new EventHandler(_battery_Click);
            this.detectorSettings.Click += new EventHandler(_detectorSettings_Click);
            this.exit.Click += new EventHandler(_exit_Click);

            // Submenu order fixes the indexes callers use: Inventory 0, High Volume Inventory 1,
            // Monitor 2, Barcode 3, NFC Card 4, Read Single 5, Write 6, Battery 7, Detector
            // settings 8, separator 9, Exit 10. frmBatteryLife removes index 7, so reordering
            // these lines changes which item it drops.
            this.MenuItems.Add(this.mainMenu);
            this.mainMenu.MenuItems.Add(this.inventory);
            this.mainMenu.MenuItems.Add(this.highVolumeInventory);
            this.mainMenu.MenuItems.Add(this.monitor);
            this.mainMenu.MenuItems.Add(this.barcode);
            this.mainMenu.MenuItems.Add(this.nfcCard);
            this.mainMenu.MenuItems.Add(this.readSingle);
            this.mainMenu.MenuItems.Add(this.write);
            this.mainMenu.MenuItems.Add(this.battery);
            this.mainMenu.MenuItems.Add(this.detectorSettings);
            this.mainMenu.MenuItems.Add(this.empty);
            this.mainMenu.MenuItems.Add(this.exit);
        }

        private void _inventory_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.Inventory);
        }

        private void highVolumeInventory_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.HighVolumeInventory);
        }

        private void _monitor_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.Monitor);
        }

        private void _barcode_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.Barcode);
        }

        private void _NFCCard_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.NFCCard);
        }

        /// <summary>
        /// The "Read Single" item maps to FormName.Read; the enum has no separate value for it.
        /// </summary>
        private void _readSingle_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.Read);
        }

        private void _write_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.Write);
        }

        private void _battery_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.Battery);
        }

        private void _detectorSettings_Click(object sender, EventArgs e)
        {
            Program.Manager.ShowForm(FormName.DetectorSettings);
        }

        /// <summary>
        /// Quits the message loop directly instead of going through the forms manager.
        /// </summary>
        private void _exit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
