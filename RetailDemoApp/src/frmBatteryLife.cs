/*
 * Shows the handheld's battery charge as text and as a progress bar, requesting a reading whenever
 * the form is activated or Refresh is pressed. Readings arrive through the facade's event, which
 * is subscribed on activation and removed on deactivation, together with a HandheldStop call.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Obrovan.HandheldApi;

namespace RetailDemoApp
{
    public partial class frmBatteryLife : Form
    {
        private delegate void UpdateUIDelegate(int batteryLifePercentage);

        private CommonMenu commonMenu = new CommonMenu();

        public frmBatteryLife()
        {
            InitializeComponent();

            // Index 7 of the menu layout is Battery, so this screen's own menu omits the entry for
            // itself.
            this.commonMenu.MenuItems[0].MenuItems.RemoveAt(7);
            this.Menu = this.commonMenu;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            lblBattery.Text = string.Empty;
            Program.Controller.Session.HandheldGetBatteryPercentage();
        }

        private void frmBatteryLife_Activated(object sender, EventArgs e)
        {
            Program.Controller.Facade.OnReceiveBatteryPercentage += new EventHandler<ReceiveBatteryPercentageEventArgs>(facade_OnReceiveBatteryPercentage);
            Program.Controller.Session.HandheldGetBatteryPercentage();

        }

        void facade_OnReceiveBatteryPercentage(object sender, ReceiveBatteryPercentageEventArgs e)
        {
            // BeginInvoke runs the update on the form's UI thread; for example, 75 shows "75 %"
            // with the bar, left at its default 0 to 100 range, three quarters full.
            this.BeginInvoke(new UpdateUIDelegate(FormUpdateMethod), e.Percentage);
        }

        private void frmBatteryLife_Deactivate(object sender, EventArgs e)
        {
            Program.Controller.Facade.OnReceiveBatteryPercentage -= new EventHandler<ReceiveBatteryPercentageEventArgs>(facade_OnReceiveBatteryPercentage);
            Program.Controller.Facade.HandheldStop();
        }

        private void FormUpdateMethod(int batteryLifePercentage)
        {
            lblBattery.Text = batteryLifePercentage.ToString() + " %";
            pbBatteryLife.Value = batteryLifePercentage;
        }

    }
}
