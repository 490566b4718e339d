/*
 * Shows RFID tags under continuous reading and refreshes the list with each batch the reader
 * reports. Activation subscribes to the facade's tag-read event and starts monitoring. Batches
 * arrive off the UI thread and are posted to FormUpdateMethod with BeginInvoke. Deactivation
 * detaches the handler and stops the handheld, which ends monitoring.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Obrovan.HandheldApi;

namespace RetailDemoApp
{
    /// <summary>
    /// frmMonitor represents monitor screen. Using the frmMonitor screen, you can read RFID tags continuously.
    /// </summary>
    public partial class frmMonitor : System.Windows.Forms.Form
    {
        //This is the method that update UI. I can not access lbMonitorItemsList from my process thread
        private delegate void UpdateUIDelegate( Collection<EpcObservation> epcObservations );
        //delegate to clear list control
        private delegate void ClearListDelegate( );
        //common menu
        private CommonMenu commonMenu = new CommonMenu( );

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbMonitorItemsList;
        private System.Windows.Forms.Label lblMonitor;

        /// <summary>
        /// Initializes a new instance of the frmMonitor class.
        /// </summary>
        public frmMonitor( )
        {
            InitializeComponent( );

            //remove unneeded menu item - the Monitor item
            this.commonMenu.MenuItems[ 0 ].MenuItems.RemoveAt( 2 );
            this.Menu = this.commonMenu;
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
            this.lbMonitorItemsList = new System.Windows.Forms.ListBox( );
            this.lblMonitor = new System.Windows.Forms.Label( );
            this.SuspendLayout( );
            // 
            // lbMonitorItemsList
            // 
            this.lbMonitorItemsList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbMonitorItemsList.Location = new System.Drawing.Point( 3, 100 );
            this.lbMonitorItemsList.Name = "lbMonitorItemsList";
            this.lbMonitorItemsList.Size = new System.Drawing.Size( 232, 194 );
            this.lbMonitorItemsList.TabIndex = 0;
            // 
            // lblMonitor
            // 
            this.lblMonitor.Font = new System.Drawing.Font( "Tahoma", 16F, System.Drawing.FontStyle.Regular );
            this.lblMonitor.Location = new System.Drawing.Point( 3, 39 );
            this.lblMonitor.Name = "lblMonitor";
            this.lblMonitor.Size = new System.Drawing.Size( 232, 29 );
            this.lblMonitor.Text = "Monitor";
            this.lblMonitor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 238, 295 );
            this.ControlBox = false;
            this.Controls.Add( this.lblMonitor );
            this.Controls.Add( this.lbMonitorItemsList );
            this.Name = "frmMonitor";
            this.Text = "Monitor";
            this.Deactivate += new System.EventHandler( this.frmMonitor_Deactivate );
            this.Activated += new System.EventHandler( this.frmMonitor_Activated );
            this.ResumeLayout( false );
        }

        #endregion

        /// <summary>
        /// <see cref="frmReadSingle"/> - analogous method
        /// </summary>
        private void frmMonitor_Activated( object sender, EventArgs e )
        {
            // Subscribing first ensures the first batch produced by RfidMonitorStart is not
            // missed. The removal in Deactivate balances it, so repeated activation does not stack
            // handlers.
            Program.Controller.Facade.OnReadRfidTags += new EventHandler<ReadRfidTagsEventArgs>( facade_OnReadRfidTags );

            Program.Controller.Facade.RfidMonitorStart( );
        }

        /// <summary>
        /// Stop when deactivating
        /// </summary>
        private void frmMonitor_Deactivate( object sender, EventArgs e )
        {
            Program.Controller.Facade.OnReadRfidTags -= new EventHandler<ReadRfidTagsEventArgs>( facade_OnReadRfidTags );

            // Ends continuous reading. Without it, monitoring would keep running after the screen
            // is left.
            Program.Controller.Facade.HandheldStop( );
        }

        /// <summary>
        /// Occurs when tags were read during RFID read operation. In our example, EpcCode and RSSI values are read and displayed on the list.
        /// </summary>
        private void facade_OnReadRfidTags( object sender, ReadRfidTagsEventArgs e )
        {
            //update screen - because this screen is under UI thread, while my current thread is own one
            this.BeginInvoke( new UpdateUIDelegate( FormUpdateMethod ), new Object[] { e.EpcObservations } );
        }

        /// <summary>
        /// Displaying read epc codes and corresponding RSSI values
        /// </summary>
        /// <param name="epcObservations">Collection of found tags</param>
        private void FormUpdateMethod( Collection<EpcObservation> epcObservations )
        {
            // The list is rebuilt from every batch, so it shows only the tags in the latest
            // report. An empty batch empties the list.
            this.lbMonitorItemsList.Items.Clear( );

            for ( int i = 0; i < epcObservations.Count; i++ )
            {
                // Each line is the RSSI followed by the raw hex code. For example, a batch of two
                // observations gives exactly two lines, each starting with "rssi ".
                this.lbMonitorItemsList.Items.Add( string.Format( "rssi {0} {1}", epcObservations[ i ].RSSI, epcObservations[ i ].EpcCode.HexString ) );
            }
        }
    }
}
