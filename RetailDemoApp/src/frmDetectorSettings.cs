/*
 * Device test screen: a checkbox requests a continuous RF wave, and buttons vibrate, beep or
 * disconnect the handheld. Vibrate and beep go through the controller's facade, while the wave and
 * the disconnect call the session directly. Unlike the other mode forms it has no Activated or
 * Deactivate handlers, so nothing starts or stops when the form is shown or left.
 */
using System;
using Obrovan.HandheldApi;
using System.Drawing;
using System.Windows.Forms;

namespace RetailDemoApp
{
    /// <summary>
    /// The Detector Settings mode frame of the RetailDemoApp.
    /// </summary>
    public class frmDetectorSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Antenna argument for RfidSetCWSignal, recomputed on every checkbox change.
        /// </summary>
        private int antenna;
        private System.Windows.Forms.CheckBox ckbOff;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnVibrate;
        private System.Windows.Forms.Button btnBeep;
        private System.Windows.Forms.Button btnDisconnect;

        private CommonMenu commonMenu = new CommonMenu();

        #region Constructor and UI update

        /// <summary>
        /// Initializes a new instance of the frmDetectorSettings class.
        /// </summary>
        public frmDetectorSettings()
        {
            InitializeComponent();
            commonMenu.MenuItems[0].MenuItems.RemoveAt(8);
            Menu = commonMenu;
        }


        /// <summary>
        /// Turns the radio frequency continuous wave (cw) and the antenna fields on or off.
        /// </summary>
        private void ckbOff_CheckStateChanged(object sender, EventArgs e)
        {
            // The checkbox turns the wave on or off, and picks the antenna: 0 when cleared and 1
            // when ticked.
            antenna = 0;
            if (ckbOff.Checked)
            {
                antenna = 1;
                // The region is set only on the ticked path, and always before the wave is
                // requested.
                Program.Controller.Session.RfidSetRegion(RfidRegion.Europe);
            }
            Program.Controller.Session.RfidSetCWSignal(ckbOff.Checked, antenna);
        }

        /// <summary>
        /// Vibrates the device.
        /// </summary>
        private void btnVibrate_Click(object sender, EventArgs e)
        {
            Program.Controller.Facade.UIVibrate();
        }

        /// <summary>
        /// Plays a Beep sound over the device speaker.
        /// </summary>
        private void btnBeep_Click(object sender, EventArgs e)
        {
            Program.Controller.Facade.UIPlay(UITune.Short);
        }

        /// <summary>
        /// Disconnect the detector, sends a HandheldDisconnect command.
        /// </summary>
        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            // Goes to the session rather than the facade that the other buttons use.
            Program.Controller.Session.HandheldDisconnect();
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any used resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ckbOff = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnVibrate = new System.Windows.Forms.Button();
            this.btnBeep = new System.Windows.Forms.Button();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ckbOff
            // 
            this.ckbOff.Location = new System.Drawing.Point(23, 51);
            this.ckbOff.Name = "ckbOff";
            this.ckbOff.Size = new System.Drawing.Size(23, 20);
            this.ckbOff.TabIndex = 0;
            this.ckbOff.CheckStateChanged += new System.EventHandler(this.ckbOff_CheckStateChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(52, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(163, 20);
            this.label1.Text = "RFID continious wave";
            // 
            // btnVibrate
            // 
            this.btnVibrate.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnVibrate.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnVibrate.Location = new System.Drawing.Point(23, 98);
            this.btnVibrate.Name = "btnVibrate";
            this.btnVibrate.Size = new System.Drawing.Size(192, 31);
            this.btnVibrate.TabIndex = 2;
            this.btnVibrate.Text = "Vibrate";
            this.btnVibrate.Click += new System.EventHandler(this.btnVibrate_Click);
            // 
            // btnBeep
            // 
            this.btnBeep.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnBeep.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnBeep.Location = new System.Drawing.Point(23, 156);
            this.btnBeep.Name = "btnBeep";
            this.btnBeep.Size = new System.Drawing.Size(192, 32);
            this.btnBeep.TabIndex = 3;
            this.btnBeep.Text = "Beep";
            this.btnBeep.Click += new System.EventHandler(this.btnBeep_Click);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnDisconnect.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.btnDisconnect.Location = new System.Drawing.Point(23, 215);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(192, 35);
            this.btnDisconnect.TabIndex = 4;
            this.btnDisconnect.Text = "Disconnect (Oooops...)";
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // frmDetectorSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.btnBeep);
            this.Controls.Add(this.btnVibrate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ckbOff);
            this.Name = "frmDetectorSettings";
            this.Text = "Detector settings";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
