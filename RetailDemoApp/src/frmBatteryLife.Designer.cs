using System;
using System.Windows.Forms;

namespace RetailDemoApp
{
    partial class frmBatteryLife : Form
    {
        // Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblBatteryLife = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblBattery = new System.Windows.Forms.Label();
            this.pbBatteryLife = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblBatteryLife
            // 
            this.lblBatteryLife.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblBatteryLife.Location = new System.Drawing.Point(3, 39);
            this.lblBatteryLife.Name = "lblBatteryLife";
            this.lblBatteryLife.Size = new System.Drawing.Size(232, 29);
            this.lblBatteryLife.Text = "Battery";
            this.lblBatteryLife.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(135, 87);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(100, 23);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblBattery
            // 
            this.lblBattery.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblBattery.Location = new System.Drawing.Point(3, 144);
            this.lblBattery.Name = "lblBattery";
            this.lblBattery.Size = new System.Drawing.Size(232, 56);
            // 
            // pbBatteryLife
            // 
            this.pbBatteryLife.Location = new System.Drawing.Point(3, 116);
            this.pbBatteryLife.Name = "pbBatteryLife";
            this.pbBatteryLife.Size = new System.Drawing.Size(232, 20);
            // 
            // frmBatteryLife
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.AutoScroll = true;
            this.Controls.Add(this.pbBatteryLife);
            this.Controls.Add(this.lblBattery);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lblBatteryLife);
            this.Deactivate += new System.EventHandler(this.frmBatteryLife_Deactivate);
            this.Activated += new System.EventHandler(frmBatteryLife_Activated);
            this.Name = "frmBatteryLife";
            this.Text = "Battery";
            this.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.ResumeLayout(false);
        }

        #region Variables

        private System.Windows.Forms.Label lblBatteryLife;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblBattery;
        private System.Windows.Forms.ProgressBar pbBatteryLife;
        private System.ComponentModel.IContainer components = null;

        #endregion

    }
}
