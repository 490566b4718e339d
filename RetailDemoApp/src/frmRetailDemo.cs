/*
 * Inventory screen that lists each distinct EPC read from RFID tags and shows how many there are.
 * One class serves two modes chosen at construction. The normal and high-volume modes differ in
 * the menu entry removed, the title, and whether RfidInventoryStart is passed true. On activation
 * it subscribes to filtered tag reports, clears both the list and the facade's inventory, then
 * starts the inventory. On deactivation it unsubscribes and stops the handheld. Tag batches are
 * posted to the UI thread, where codes already listed are skipped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrovan.HandheldApi;

namespace RetailDemoApp
{
    /// <summary>
    /// The Retail Demo mode frame of the RetailDemoApp.
    /// </summary>
    public class frmRetailDemo : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox lbInventoryItemsList;
        private System.Windows.Forms.Label lblNumberOfItems;
        private System.Windows.Forms.Label lblItems;
        private System.Windows.Forms.Label lblInventory;
        private System.Windows.Forms.Button btnClear;

        private CommonMenu commonMenu = new CommonMenu();
        /// <summary>
        /// Set once in the constructor and read on every activation to choose how the inventory is
        /// started.
        /// </summary>
        private bool highVolume = false;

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

        #region Constructor and UI update

        /// <summary>
        /// Initializes a new instance of the frmRetailDemo class.
        /// </summary>
        public frmRetailDemo( bool isHighVolume )
        {
            InitializeComponent();
            highVolume = isHighVolume;
            // High-volume mode removes index 1 from the first submenu and retitles the form;
            // normal mode removes index 0.
            if( highVolume )
            {
                commonMenu.MenuItems[0].MenuItems.RemoveAt( 1 );
                lblInventory.Text = "High Volume Inventory";
            }
            else
            {
                commonMenu.MenuItems[0].MenuItems.RemoveAt( 0 );
            }
            Menu = commonMenu;
            // Uses the same trailing-space text as ResetInventory, while FormUpdateMethod later
            // writes the bare count.
            lblNumberOfItems.Text = "0 ";
        }

        /// <summary>
        /// Turns on the RFIDInventoryStart.
        /// </summary>
        private void frmRetailDemo_Activated( object sender, EventArgs e )
        {
            Program.Controller.Facade.OnReadRfidTagsFiltered += 
                new EventHandler<ReadRfidTagsFilteredEventArgs>( facade_OnReadRFIDTagsFiltered );
            // The reset comes before the start, so every activation begins with an empty list and
            // a reset facade inventory.
            ResetInventory();
            if( !highVolume )
            {
                Program.Controller.Facade.RfidInventoryStart();
            }
            else
            {
                // Only the high-volume mode passes true to the start call.
                Program.Controller.Facade.RfidInventoryStart( true );
            }
        }

        /// <summary>
        /// Gets called when new tags are read. Updates the UI.
        /// </summary>
        private void facade_OnReadRFIDTagsFiltered( object sender, ReadRfidTagsFilteredEventArgs e )
        {
            // The collection itself is handed to the UI thread and is read when the queued update
            // runs.
            this.BeginInvoke( new UpdateUIDelegate(FormUpdateMethod), new object[] { e.EpcObservationCollection } );
        }
        private delegate void UpdateUIDelegate( System.Collections.ObjectModel.Collection<EpcObservation> epcObservationCollection);

        /// <summary>
        /// Turns off the RFIDInventoryStart.
        /// </summary>
        private void frmRetailDemo_Deactivate( object sender, EventArgs e )
        {
            Program.Controller.Facade.OnReadRfidTagsFiltered -=
                new EventHandler<ReadRfidTagsFilteredEventArgs>( facade_OnReadRFIDTagsFiltered );
            Program.Controller.Facade.HandheldStop();
        }

        /// <summary>
        /// Clears the list of inventory tags.
        /// </summary>
        private void btnClear_Click( object sender, EventArgs e )
        {
            ResetInventory();
        }

        /// <summary>
        /// Resets the Inventory tags list.
        /// </summary>
        private void ResetInventory()
        {
            // The list is cleared only when it holds items, but the label and the facade are reset
            // in every case.
            if( lbInventoryItemsList.Items.Count > 0 )
            {
                lbInventoryItemsList.Items.Clear();
            }
            lblNumberOfItems.Text = "0 ";
            // Also resets the facade's inventory, keeping it in step with the emptied list.
            Program.Controller.Facade.RfidInventoryReset();
        }

        /// <summary>
        /// Only called in UI thread. Updates the UI.
        /// </summary>
        /// <param name="epcObservationCollection">RFID tags EPC observation collection.</param>
        private void FormUpdateMethod( System.Collections.ObjectModel.Collection<EpcObservation> epcObservationCollection )
        {
            foreach( EpcObservation epc in epcObservationCollection )
            {
                // Duplicates are found by hex string with a linear search, so codes repeated
                // within one batch are also dropped. For example, a batch of 100 codes checked
                // against 500 listed items costs up to 50,000 comparisons.
                if( !lbInventoryItemsList.Items.Contains( epc.EpcCode.HexString ) )
                {
                    lbInventoryItemsList.Items.Add( epc.EpcCode.HexString );
                }
            }
            // The count comes from the list, so it equals the distinct codes seen. For example, a
            // batch of A, B, A arriving at an empty list shows 2.
            lblNumberOfItems.Text = lbInventoryItemsList.Items.Count.ToString();
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbInventoryItemsList = new System.Windows.Forms.ListBox();
            this.lblNumberOfItems = new System.Windows.Forms.Label();
            this.lblItems = new System.Windows.Forms.Label();
            this.lblInventory = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbInventoryItemsList
            // 
            this.lbInventoryItemsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbInventoryItemsList.Location = new System.Drawing.Point(3, 100);
            this.lbInventoryItemsList.Name = "lbInventoryItemsList";
            this.lbInventoryItemsList.Size = new System.Drawing.Size(232, 194);
            this.lbInventoryItemsList.TabIndex = 0;
            // 
            // lblNumberOfItems
            // 
            this.lblNumberOfItems.Location = new System.Drawing.Point(53, 71);
            this.lblNumberOfItems.Name = "lblNumberOfItems";
            this.lblNumberOfItems.Size = new System.Drawing.Size(76, 20);
            // 
            // lblItems
            // 
            this.lblItems.Location = new System.Drawing.Point(3, 71);
            this.lblItems.Name = "lblItems";
            this.lblItems.Size = new System.Drawing.Size(49, 23);
            this.lblItems.Text = "Items :";
            // 
            // lblInventory
            // 
            this.lblInventory.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblInventory.Location = new System.Drawing.Point(3, 29);
            this.lblInventory.Name = "lblInventory";
            this.lblInventory.Size = new System.Drawing.Size(232, 29);
            this.lblInventory.Text = "Inventory";
            this.lblInventory.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(135, 71);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(100, 23);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // frmRetailDemo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblInventory);
            this.Controls.Add(this.lblNumberOfItems);
            this.Controls.Add(this.lblItems);
            this.Controls.Add(this.lbInventoryItemsList);
            this.Name = "frmRetailDemo";
            this.Text = "Retail Demo";
            this.Deactivate += new System.EventHandler(this.frmRetailDemo_Deactivate);
            this.Activated += new System.EventHandler(this.frmRetailDemo_Activated);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
