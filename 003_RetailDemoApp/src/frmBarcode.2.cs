/*
 * Displays the last scanned barcode and its type. Each activation clears the labels and starts a
 * timed read. Every result is posted to the UI thread, and another read is started right away.
 * Deactivation clears the labels, unsubscribes and stops the handheld.
 */
namespace RetailDemoApp
{
    using System;
    using System.Windows.Forms;
    using Obrovan.HandheldApi;

    public partial class frmBarcode : Form
    {
        private delegate void UpdateUIDelegate(string typeValue, string barcode);

        private string labelTypeText = "type:";
        private CommonMenu commonMenu = new CommonMenu();
        /// <summary>
        /// Duration of every BarcodeRead call, both the first one and the repeats started after
        /// each barcode.
        /// </summary>
        private int barcodeReadDuration = 15; // seconds

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblTypeValue;
        private System.Windows.Forms.Label lblBarcode;

        public frmBarcode()
        {
            this.InitializeComponent();

            // Index 3 must be this screen's own entry in CommonMenu's item order.
            this.commonMenu.MenuItems[0].MenuItems.RemoveAt(3);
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
            this.label1 = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblTypeValue = new System.Windows.Forms.Label();
            this.lblBarcode = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 29);
            this.label1.Text = "Barcode";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(3, 95);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(69, 27);
            // 
            // lblTypeValue
            // 
            this.lblTypeValue.Location = new System.Drawing.Point(78, 95);
            this.lblTypeValue.Name = "lblTypeValue";
            this.lblTypeValue.Size = new System.Drawing.Size(157, 27);
            // 
            // lblBarcode
            // 
            this.lblBarcode.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblBarcode.Location = new System.Drawing.Point(3, 122);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Size = new System.Drawing.Size(232, 30);
            // 
            // frmBarcode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.lblBarcode);
            this.Controls.Add(this.lblTypeValue);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.label1);
            this.Name = "frmBarcode";
            this.Text = "Barcode";
            this.Deactivate += new System.EventHandler(this.frmBarcode_Deactivate);
            this.Activated += new System.EventHandler(this.frmBarcode_Activated);
            this.ResumeLayout(false);
        }

        #endregion

        // EventHandlers
        private void frmBarcode_Activated(object sender, EventArgs e)
        {
            this.ClearControls();

            Program.Controller.Facade.OnReadBarcode += new EventHandler<ReadBarcodeEventArgs>(facade_OnReadBarcode);

            // Subscribes before calling BarcodeRead, so a barcode read immediately still reaches
            // the handler. default(BarcodeType) is the enum's zero value.
            Program.Controller.Facade.BarcodeRead(default(BarcodeType), this.barcodeReadDuration);
        }

        private void frmBarcode_Deactivate(object sender, EventArgs e)
        {
            this.ClearControls();

            Program.Controller.Facade.OnReadBarcode -= new EventHandler<ReadBarcodeEventArgs>(facade_OnReadBarcode);
            Program.Controller.Facade.HandheldStop();
        }

        private void facade_OnReadBarcode(object sender, ReadBarcodeEventArgs e)
        {
            // The type is converted to a string on the event's thread, so the UI delegate takes
            // two strings.
            this.BeginInvoke(new UpdateUIDelegate(FormUpdateMethod), new object[] { (e.BarcodeType).ToString(), e.Barcode });

            // A new read is started after each barcode. Without it, scanning would end after the
            // first result.
            Program.Controller.Facade.BarcodeRead(default(BarcodeType), this.barcodeReadDuration);
        }

        // Methods
        private void FormUpdateMethod(string typeValue, string barcode)
        {
            // The "type:" caption is set only here, so it appears only next to a real result.
            this.lblType.Text = this.labelTypeText;

            this.lblTypeValue.Text = typeValue;

            this.lblBarcode.Text = barcode;
        }

        private void ClearControls()
        {
            this.lblType.Text = string.Empty;

            this.lblTypeValue.Text = string.Empty;

            this.lblBarcode.Text = string.Empty;
        }
    }
}
