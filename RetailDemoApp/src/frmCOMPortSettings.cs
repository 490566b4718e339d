/*
 * First screen of the connection flow. It lists the serial ports the system reports and lets the
 * user pick one before moving on to the wait screen. While it is shown, every menu entry except
 * Exit is disabled, so no reader screen can be opened before a connection exists. Tapping Open
 * port with a selection asks the FormsManager to show the wait screen; with no selection, nothing
 * happens.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace RetailDemoApp
{
    /// <summary>
    /// In this screen user selects the appropriate COM port, that is mapped to the handheld serial bluetooth port.
    /// </summary>
    public partial class frmCOMPortSettings : Form
    {
        //common menu
        private CommonMenu commonMenu = new CommonMenu( );

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cmbAvailablePorts;
        private System.Windows.Forms.Label lblCOMPortSettings;
        private System.Windows.Forms.Button btnOpenPort;
        private System.Windows.Forms.Label lblSetPort;

        /// <summary>
        /// Initializes a new instance of the frmCOMPortSettings class.
        /// This screen displays a combobox of existing COM ports.
        /// </summary>
        public frmCOMPortSettings( )
        {
            InitializeComponent( );

            //remove unneeded menu item
            this.commonMenu.MenuItems[ 0 ].MenuItems.RemoveAt( 9 );
            //disable every menu item but the Exit item
            foreach ( MenuItem menuItem in this.commonMenu.MenuItems[ 0 ].MenuItems )
            {
                // Compared with the exact text "Exit". If that entry were renamed in CommonMenu,
                // it would be disabled too, leaving no way out of this screen.
                if ( menuItem.Text != "Exit" )
                {
                    menuItem.Enabled = false;
                }
            }
            this.Menu = this.commonMenu;

            // Ports are filled in once, at construction. Ports that appear later are listed only
            // by a newly created form.
            EnumeratePorts( );
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent( )
        {
            this.cmbAvailablePorts = new System.Windows.Forms.ComboBox( );
            this.lblCOMPortSettings = new System.Windows.Forms.Label( );
            this.btnOpenPort = new System.Windows.Forms.Button( );
            this.lblSetPort = new System.Windows.Forms.Label( );
            this.SuspendLayout( );
            // 
            // cmbAvailablePorts
            // 
            this.cmbAvailablePorts.Location = new System.Drawing.Point( 3, 157 );
            this.cmbAvailablePorts.Name = "cmbAvailablePorts";
            this.cmbAvailablePorts.Size = new System.Drawing.Size( 126, 23 );
            this.cmbAvailablePorts.TabIndex = 0;
            // 
            // lblCOMPortSettings
            // 
            this.lblCOMPortSettings.Font = new System.Drawing.Font( "Tahoma", 16F, System.Drawing.FontStyle.Regular );
            this.lblCOMPortSettings.Location = new System.Drawing.Point( 3, 39 );
            this.lblCOMPortSettings.Name = "lblCOMPortSettings";
            this.lblCOMPortSettings.Size = new System.Drawing.Size( 232, 29 );
            this.lblCOMPortSettings.Text = "COM Port settings";
            this.lblCOMPortSettings.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnOpenPort
            // 
            this.btnOpenPort.Location = new System.Drawing.Point( 135, 157 );
            this.btnOpenPort.Name = "btnOpenPort";
            this.btnOpenPort.Size = new System.Drawing.Size( 100, 23 );
            this.btnOpenPort.TabIndex = 2;
            this.btnOpenPort.Text = "Open port";
            this.btnOpenPort.Click += new System.EventHandler( this.btnOpenPort_Click );
            // 
            // lblSetPort
            // 
            this.lblSetPort.Location = new System.Drawing.Point( 3, 96 );
            this.lblSetPort.Name = "lblSetPort";
            this.lblSetPort.Size = new System.Drawing.Size( 232, 58 );
            this.lblSetPort.Text = "Please select the COM port which is mapped to handheld bluetooth serial port.";
            // 
            // frmCOMPortSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 238, 295 );
            this.ControlBox = false;
            this.Controls.Add( this.lblSetPort );
            this.Controls.Add( this.btnOpenPort );
            this.Controls.Add( this.lblCOMPortSettings );
            this.Controls.Add( this.cmbAvailablePorts );
            this.Name = "frmCOMPortSettings";
            this.Text = "COM Port settings";
            this.ResumeLayout( false );
        }

        #endregion

        /// <summary>
        /// Find all existing COM ports, add them as items to the combobox cmbAvailablePorts, and update the view.
        /// </summary>
        private void EnumeratePorts( )
        {
            // GetPortNames can return an empty array. The combo box then stays empty and Open port
            // never proceeds.
            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                this.cmbAvailablePorts.Items.Add(port);
            }
            // Forces a repaint of the combo box after the items are added.
            this.cmbAvailablePorts.Invalidate();
        }

        /// <summary>
        /// Handles the Click event of the btnOpenPort control.
        /// If a port is selected, display the waiting screen as the next screen.
        /// </summary>
        private void btnOpenPort_Click( object sender, EventArgs e )
        {
            //was something selected?
            if ( (string)this.cmbAvailablePorts.SelectedItem != null )
            {
                // Only navigation happens here; the selected port name is not used further in this
                // method.
                Program.Manager.ShowForm( FormName.WaitScreen );
            }
        }
    }
}
