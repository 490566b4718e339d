/*
 * Shows RFID tags read in single-shot mode and keeps every tag seen until the user clears the
 * list. Activating the form subscribes to the facade's tag-read event and starts one synchronous
 * read. Results arrive off the UI thread, so the handler posts them to FormUpdateMethod with
 * BeginInvoke. Deactivating removes the subscription and stops the handheld, so each
 * activate/deactivate pair leaves at most one handler attached. The facade is reached through
 * Program.Controller, which must exist before the form is activated.
 */
using System;
using System.Drawing;
using Obrovan.EPC.TDT;
using Obrovan.HandheldApi;
using System.Collections.ObjectModel;

namespace RetailDemoApp
{
    /// <summary>
    /// Represents RFID Read Single screen
    /// </summary>
    public class frmReadSingle : System.Windows.Forms.Form
    {
        //This is the method that update UI. I can not access lbReadSingle from my process thread
        private delegate void UpdateUIDelegate(Collection<EpcObservation> epcObservations);
        //common menu
        private CommonMenu commonMenu = new CommonMenu();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbReadSingle;
        private System.Windows.Forms.Label lblReadSingle;
        private System.Windows.Forms.Button btnClear;

        /// <summary>
        /// Constructor of RFID Read Single Screen
        /// </summary>
        public frmReadSingle()
        {
            InitializeComponent();

            //remove unneeded menu item - Read Single item
            this.commonMenu.MenuItems[0].MenuItems.RemoveAt(5);
            this.Menu = this.commonMenu;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.lbReadSingle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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

        /// <summary>
        /// Handles the Click event of the btnClear control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing before the new read means the list afterwards holds only tags from that
            // read. Without the call below, the button would only empty the list.
            this.lbReadSingle.Items.Clear();
            Program.Controller.Facade.RfidReadSingle();
        }

        #region EventHandlers

        /// <summary>
        /// Handles the Activated event of the frmReadSingle control.
        /// So RFID tags in front of the reader are read and added to a list of tags in this screen.
        /// That is triggering for Obrovan.HandheldApi.Facade.RfidReadSingle() i.e. API is doing synchronous RFID tag reading for default duration of reader.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void frmReadSingle_Activated( object sender, EventArgs e )
        {
            // Subscribing before starting the read ensures results raised by RfidReadSingle reach
            // this form. Activated can fire every time the screen regains focus, and the removal
            // in Deactivate balances it. Without that removal, each return would add another
            // handler and list every tag more than once.
            Program.Controller.Facade.OnReadRfidTags += new EventHandler<ReadRfidTagsEventArgs>( facade_OnReadRfidTags );

            Program.Controller.Facade.RfidReadSingle();
        }

        /// <summary>
        /// Handles the RFID tags read event triggered by the API.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Obrovan.HandheldApi.ReadRfidTagsEventArgs"/> instance containing the event data.</param>
        private void facade_OnReadRfidTags( object sender, ReadRfidTagsEventArgs e )
        {
            //update screen - because this screen is under UI thread, while my current thread is own one
            this.BeginInvoke( new UpdateUIDelegate( FormUpdateMethod ), new Object[] { e.EpcObservations } );
        }

        /// <summary>
        /// Handles the Deactivate event of the frmReadSingle control.
        /// Unsubscribe a method from facade.OnReadRfidTags.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void frmReadSingle_Deactivate( object sender, EventArgs e )
        {
            // A fresh delegate with the same target and method compares equal to the one added in
            // Activated, so this detaches it.
            Program.Controller.Facade.OnReadRfidTags -= new EventHandler<ReadRfidTagsEventArgs>( facade_OnReadRfidTags );

            // Stops the reader so no read keeps running while another screen is shown.
            Program.Controller.Facade.HandheldStop();
        }

        #endregion //EventHandlers

        #region UpdateUIMethods

        /// <summary>
        /// EpcCodes are added to our list.
        /// If we can, then we are using tag's pure identity URI.
        /// Otherwise we are using hex string.
        /// </summary>
        /// <param name="epcObservations">The epc observations.</param>
        private void FormUpdateMethod( Collection<EpcObservation> epcObservations )
        {
            // Items are appended, not replaced, so tags from successive reads pile up, and a tag
            // read twice appears twice.
            foreach ( EpcObservation epcObservation in epcObservations )
            {
                try
                {
                    // PureIdentityURI throws TDTTranslationException when the code cannot be
                    // translated. The catch then lists the raw HexString instead, so one
                    // untranslatable tag does not stop the remaining observations from being
                    // shown.
                    this.lbReadSingle.Items.Add( epcObservation.EpcCode.PureIdentityURI );
                }
                catch ( TDTTranslationException )
                {
                    this.lbReadSingle.Items.Add( epcObservation.EpcCode.HexString );
                }
            }
        }
        #endregion //UpdateUIMethods
    }
}
