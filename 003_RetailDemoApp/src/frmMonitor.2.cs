/*
 * Lists tags during continuous RFID reading and shows only the latest batch. Activation subscribes
 * and starts monitoring, and deactivation unsubscribes and stops the handheld. Batches arrive off
 * the UI thread and are posted to FormUpdateMethod.
 */
namespace RetailDemoApp
{
    using System;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using Obrovan.HandheldApi;

    public partial class frmMonitor : System.Windows.Forms.Form
    {
        private delegate void UpdateUIDelegate(Collection<EpcObservation> epcObservations);

        //delegate to clear list control
        private delegate void ClearListDelegate();
        //common menu
        private CommonMenu commonMenu = new CommonMenu();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbMonitorItemsList;
        private System.Windows.Forms.Label lblMonitor;

        public frmMonitor()
        {
            this.InitializeComponent();

            // Index 2 must be this screen's own entry in CommonMenu's order.
            this.commonMenu.MenuItems[0].MenuItems.RemoveAt(2);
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
            this.lbMonitorItemsList = new System.Windows.Forms.ListBox();
            this.lblMonitor = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbMonitorItemsList
            // 
            this.lbMonitorItemsList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbMonitorItemsList.Location = new System.Drawing.Point(3, 100);
            this.lbMonitorItemsList.Name = "lbMonitorItemsList";
            this.lbMonitorItemsList.Size = new System.Drawing.Size(232, 194);
            this.lbMonitorItemsList.TabIndex = 0;
            // 
            // lblMonitor
            // 
            this.lblMonitor.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblMonitor.Location = new System.Drawing.Point(3, 39);
            this.lblMonitor.Name = "lblMonitor";
            this.lblMonitor.Size = new System.Drawing.Size(232, 29);
            this.lblMonitor.Text = "Monitor";
            this.lblMonitor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.lblMonitor);
            this.Controls.Add(this.lbMonitorItemsList);
            this.Name = "frmMonitor";
            this.Text = "Monitor";
            this.Deactivate += new System.EventHandler(this.frmMonitor_Deactivate);
            this.Activated += new System.EventHandler(this.frmMonitor_Activated);
            this.ResumeLayout(false);
        }

        #endregion

        private void frmMonitor_Activated(object sender, EventArgs e)
        {
            // Subscribes before RfidMonitorStart, so the first batch reaches the form.
            Program.Controller.Facade.OnReadRfidTags += new EventHandler<ReadRfidTagsEventArgs>(facade_OnReadRfidTags);

            Program.Controller.Facade.RfidMonitorStart();
        }

        private void frmMonitor_Deactivate(object sender, EventArgs e)
        {
            Program.Controller.Facade.OnReadRfidTags -= new EventHandler<ReadRfidTagsEventArgs>(facade_OnReadRfidTags);

            // Stops monitoring when the screen is left.
            Program.Controller.Facade.HandheldStop();
        }

        private void facade_OnReadRfidTags(object sender, ReadRfidTagsEventArgs e)
        {
            this.BeginInvoke(new UpdateUIDelegate(FormUpdateMethod), new object[] { e.EpcObservations });
        }

        private void FormUpdateMethod(Collection<EpcObservation> epcObservations)
        {
            // Cleared on each batch, so tags that are no longer reported drop off the list, and an
            // empty batch leaves it empty.
            this.lbMonitorItemsList.Items.Clear();

            for (int i = 0; i < epcObservations.Count; i++)
            {
                // One line per observation, giving the RSSI and then the raw hex code.
                this.lbMonitorItemsList.Items.Add(string.Format("rssi {0} {1}", epcObservations[i].RSSI, epcObservations[i].EpcCode.HexString));
            }
        }
    }
}
