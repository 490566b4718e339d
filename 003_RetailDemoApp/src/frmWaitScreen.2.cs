/*
 * Waits for the handheld connection. It lets the user pick a reader when several are found and
 * returns to the previous screen once connected. Both events are subscribed on activation and
 * removed on deactivation.
 */
namespace RetailDemoApp
{
    using System;
    using System.Windows.Forms;
    using Obrovan.HandheldApi;
    using Obrovan.HandheldApi.CommunicationPort;

    public partial class frmWaitScreen : Form
    {
        private CommonMenu commonMenu = new CommonMenu();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMessage;

        public frmWaitScreen()
        {
            this.InitializeComponent();
            this.Menu = this.commonMenu;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(3, 86);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(232, 102);
            this.lblMessage.Text = "Message...";
            // 
            // frmWaitScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.lblMessage);
            this.Name = "frmWaitScreen";
            this.Text = "Wait";
            this.Deactivate += new System.EventHandler(this.frmWaitScreen_Deactivate);
            this.Activated += new System.EventHandler(this.frmWaitScreen_Activated);
            this.ResumeLayout(false);
        }

        #endregion

        // EventHandlers
        private void frmWaitScreen_Activated(object sender, EventArgs e)
        {
            // Controller.Port must be a BluetoothCommunicationPort for the subscription on the
            // next line, because the as cast yields null otherwise.
            Program.Controller.Session.OnSessionHandheldConnect += new EventHandler<EventArgs>(Session_OnSessionHandheldConnect);
            (Program.Controller.Port as BluetoothCommunicationPort).OnMultipleHandheldsFound += new EventHandler<MultipleHandheldsFoundEventArgs>(frmWaitScreen_OnMultipleHandheldsFound);
            this.DisableMenuItems();

            this.lblMessage.Text = "Discovering and connecting to !d hand.\r\nPlease wait...";
        }

        private void Session_OnSessionHandheldConnect(object sender, EventArgs e)
        {
            // Marshals to the UI thread without blocking the session's thread.
            this.BeginInvoke(new EventHandler(OnConnectAsync));
        }

        private void frmWaitScreen_OnMultipleHandheldsFound(object sender, MultipleHandheldsFoundEventArgs e)
        {
            // The dialog is modal, so this handler waits for the user's choice.
            ChooseReaderDialog dialog = new ChooseReaderDialog(e.Readers.RearedNames);
            DialogResult result = dialog.ShowDialog();
            // Ok uses SelectedIndex, which is -1 with no selection. Any other result falls back to
            // the first reader, index 0.
            e.Readers.selectedReaderIndex = result == DialogResult.OK ? dialog.lbxDiscoveredReaders.SelectedIndex : 0;
        }

        private void frmWaitScreen_Deactivate(object sender, EventArgs e)
        {
            // Removes both handlers added in Activated.
            Program.Controller.Session.OnSessionHandheldConnect -= new EventHandler<EventArgs>(Session_OnSessionHandheldConnect);
            (Program.Controller.Port as BluetoothCommunicationPort).OnMultipleHandheldsFound -= new EventHandler<MultipleHandheldsFoundEventArgs>(frmWaitScreen_OnMultipleHandheldsFound);
        }

        // Methods
        private void OnConnectAsync(object sender, EventArgs e)
        {
            this.EnableMenuItems();
            MessageBox.Show("!d hand is paired and connected to the phone!", "RetailDemoApp", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

            // Runs after the message box is dismissed and goes back to the screen shown before the
            // wait screen.
            Program.Manager.ShowForm(Program.Manager.PreviousForm);
        }

        private void EnableMenuItems()
        {
            foreach (MenuItem menuItem in this.commonMenu.MenuItems[0].MenuItems)
            {
                menuItem.Enabled = true;
            }
        }

        private void DisableMenuItems()
        {
            foreach (MenuItem menuItem in this.commonMenu.MenuItems[0].MenuItems)
            {
                // Every entry except the one with the exact text "Exit" is disabled.
                if (menuItem.Text != "Exit")
                {
                    menuItem.Enabled = false;
                }
            }
        }
    }
}
