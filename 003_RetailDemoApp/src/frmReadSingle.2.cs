/*
 * Lists RFID tags from single reads and keeps them until Clear is tapped. Activation subscribes to
 * the facade's tag-read event and starts one read, and deactivation unsubscribes and stops the
 * handheld. Results reach the list through BeginInvoke because they arrive off the UI thread.
 */
namespace RetailDemoApp
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Obrovan.EPC.TDT;
    using Obrovan.HandheldApi;
    using System.Collections.ObjectModel;

    public partial class frmReadSingle : Form
    {
        private delegate void UpdateUIDelegate(Collection<EpcObservation> epcObservations);

        private CommonMenu commonMenu = new CommonMenu();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbReadSingle;
        private System.Windows.Forms.Label lblReadSingle;
        private System.Windows.Forms.Button btnClear;

        public frmReadSingle()
        {
            this.InitializeComponent();

            // Index 5 must be this screen's own entry in the order CommonMenu builds its items.
            this.commonMenu.MenuItems[0].MenuItems.RemoveAt(5);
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
            this.lbReadSingle = new System.Windows.Forms.ListBox();
            this.lblReadSingle = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbReadSingle
            // 
            this.lbReadSingle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbReadSingle.Location = new System.Drawing.Point(3, 100);
            this.lbReadSingle.Name = "lbReadSingle";
            this.lbReadSingle.Size = new System.Drawing.Size(232, 194);
            this.lbReadSingle.TabIndex = 0;
            // 
            // lblReadSingle
            // 
            this.lblReadSingle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblReadSingle.Location = new System.Drawing.Point(3, 39);
            this.lblReadSingle.Name = "lblReadSingle";
            this.lblReadSingle.Size = new System.Drawing.Size(232, 29);
            this.lblReadSingle.Text = "Read single";
            this.lblReadSingle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(135, 71);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(100, 23);
            this.btnClear.TabIndex = 4;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // frmReadSingle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblReadSingle);
            this.Controls.Add(this.lbReadSingle);
            this.Name = "frmReadSingle";
            this.Text = "Read single";
            this.Deactivate += new System.EventHandler(this.frmReadSingle_Deactivate);
            this.Activated += new System.EventHandler(this.frmReadSingle_Activated);
            this.ResumeLayout(false);
        }

        #endregion

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Empties the list and then starts a fresh read, so only tags from that read are
            // listed afterwards.
            this.lbReadSingle.Items.Clear();
            Program.Controller.Facade.RfidReadSingle();
        }

        private void frmReadSingle_Activated(object sender, EventArgs e)
        {
            // Subscribes before the read starts, so its results are not missed. Every activation
            // must be matched by the removal in Deactivate, or tags would be listed twice.
            Program.Controller.Facade.OnReadRfidTags += new EventHandler<ReadRfidTagsEventArgs>(facade_OnReadRfidTags);

            Program.Controller.Facade.RfidReadSingle();
        }

        private void facade_OnReadRfidTags(object sender, ReadRfidTagsEventArgs e)
        {
            this.BeginInvoke(new UpdateUIDelegate(FormUpdateMethod), new object[] { e.EpcObservations });
        }

        private void frmReadSingle_Deactivate(object sender, EventArgs e)
        {
            // Detaches the handler added in Activated, then stops the reader.
            Program.Controller.Facade.OnReadRfidTags -= new EventHandler<ReadRfidTagsEventArgs>(facade_OnReadRfidTags);

            Program.Controller.Facade.HandheldStop();
        }

        private void FormUpdateMethod(Collection<EpcObservation> epcObservations)
        {
            foreach (EpcObservation epcObservation in epcObservations)
            {
                try
                {
                    // When PureIdentityURI throws TDTTranslationException, the catch lists the
                    // HexString instead, and the loop carries on with the next tag.
                    this.lbReadSingle.Items.Add(epcObservation.EpcCode.PureIdentityURI);
                }
                catch (TDTTranslationException)
                {
                    this.lbReadSingle.Items.Add(epcObservation.EpcCode.HexString);
                }
            }
        }
    }
}
