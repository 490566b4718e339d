/*
 * Lets the user choose a serial port from those the system reports, then moves on to the wait
 * screen. While it is shown, only Exit is enabled in the menu.
 */
namespace RetailDemoApp
{
    using System;
    using System.Drawing;
    using System.IO.Ports;
    using System.Windows.Forms;

    public partial class frmCOMPortSettings : Form
    {
        private CommonMenu commonMenu = new CommonMenu();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cmbAvailablePorts;
        private System.Windows.Forms.Label lblCOMPortSettings;
        private System.Windows.Forms.Button btnOpenPort;
        private System.Windows.Forms.Label lblSetPort;

        public frmCOMPortSettings()
        {
            this.InitializeComponent();

            // Index 9 must match CommonMenu's order. The other entries are then disabled by their
            // text.
            this.commonMenu.MenuItems[0].MenuItems.RemoveAt(9);
            foreach (MenuItem menuItem in this.commonMenu.MenuItems[0].MenuItems)
            {
                // An exact comparison with "Exit" keeps that entry enabled as the only way out of
                // this screen.
                if (menuItem.Text != "Exit")
                {
                    menuItem.Enabled = false;
                }
            }

            this.Menu = this.commonMenu;

            // Runs once, so the port list reflects the ports that existed when the form was
            // created.
            this.EnumeratePorts();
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
            this.cmbAvailablePorts = new System.Windows.Forms.ComboBox();
            this.lblCOMPortSettings = new System.Windows.Forms.Label();
            this.btnOpenPort = new System.Windows.Forms.Button();
            this.lblSetPort = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbAvailablePorts
            // 
            this.cmbAvailablePorts.Location = new System.Drawing.Point(3, 157);
            this.cmbAvailablePorts.Name = "cmbAvailablePorts";
            this.cmbAvailablePorts.Size = new System.Drawing.Size(126, 23);
            this.cmbAvailablePorts.TabIndex = 0;
            // 
            // lblCOMPortSettings
            // 
            this.lblCOMPortSettings.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblCOMPortSettings.Location = new System.Drawing.Point(3, 39);
            this.lblCOMPortSettings.Name = "lblCOMPortSettings";
            this.lblCOMPortSettings.Size = new System.Drawing.Size(232, 29);
            this.lblCOMPortSettings.Text = "COM Port settings";
            this.lblCOMPortSettings.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnOpenPort
            // 
            this.btnOpenPort.Location = new System.Drawing.Point(135, 157);
            this.btnOpenPort.Name = "btnOpenPort";
            this.btnOpenPort.Size = new System.Drawing.Size(100, 23);
            this.btnOpenPort.TabIndex = 2;
            this.btnOpenPort.Text = "Open port";
            this.btnOpenPort.Click += new System.EventHandler(this.btnOpenPort_Click);
            // 
            // lblSetPort
            // 
            this.lblSetPort.Location = new System.Drawing.Point(3, 96);
            this.lblSetPort.Name = "lblSetPort";
            this.lblSetPort.Size = new System.Drawing.Size(232, 58);
            this.lblSetPort.Text = "Please select the COM port which is mapped to handheld bluetooth serial port.";
            // 
            // frmCOMPortSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.lblSetPort);
            this.Controls.Add(this.btnOpenPort);
            this.Controls.Add(this.lblCOMPortSettings);
            this.Controls.Add(this.cmbAvailablePorts);
            this.Name = "frmCOMPortSettings";
            this.Text = "COM Port settings";
            this.ResumeLayout(false);
        }

        #endregion

        private void EnumeratePorts()
        {
            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                this.cmbAvailablePorts.Items.Add(port);
            }
            this.cmbAvailablePorts.Invalidate();
        }

        private void btnOpenPort_Click(object sender, EventArgs e)
        {
            // A null SelectedItem means nothing was chosen, and the click is then ignored.
            if ((string)this.cmbAvailablePorts.SelectedItem != null)
            {
                Program.Manager.ShowForm(FormName.WaitScreen);
            }
        }
    }
}
