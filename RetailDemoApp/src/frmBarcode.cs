/*
 * Shows the type and value of the most recently scanned barcode while the form is active.
 * Activation clears the labels, subscribes to the facade's barcode event and starts a read lasting
 * barcodeReadDuration seconds. Each result is posted to the UI thread with BeginInvoke, and a new
 * read is started at once, so scanning continues until the form is deactivated. Deactivation
 * clears the labels again, detaches the handler and stops the handheld.
 */
using System;
using System.Drawing;
using Obrovan.HandheldApi;

namespace RetailDemoApp
{
    /// <summary>
    /// Barcode screen
    /// Timers are not available in full .NET CF framework, therefore the BarcodeRead duration value is just set to 15s, while calling BarcodeRead.
    /// When a barcode is read in the duration, the OnReadBarcode is triggered.
    /// </summary>
    public partial class frmBarcode : System.Windows.Forms.Form
    {
        /// <summary>
        /// Matches FormUpdateMethod, so the handler on the reader's thread can pass the type text
        /// and the barcode to the UI thread.
        /// </summary>
        private delegate void UpdateUIDelegate( string typeValue, string barcode );

        /// <summary>
        /// Caption written into lblType only once a barcode has arrived. ClearControls blanks it,
        /// so an empty screen shows no caption.
        /// </summary>
        private string labelTypeText = "type:";
        private CommonMenu commonMenu = new CommonMenu( );
        /// <summary>
        /// Length in seconds of every BarcodeRead call, used both at activation and after each
        /// barcode.
        /// </summary>
        private int barcodeReadDuration = 15;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblTypeValue;
        private System.Windows.Forms.Label lblBarcode;

        /// <summary>
        /// Constructor of the Barcode screen.
        /// </summary>
        public frmBarcode( )
        {
            InitializeComponent( );

            // Index 3 must be this screen's own entry in CommonMenu's item order.
            this.commonMenu.MenuItems[ 0 ].MenuItems.RemoveAt( 3 );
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
            this.label1 = new System.Windows.Forms.Label( );
            this.lblType = new System.Windows.Forms.Label( );
            this.lblTypeValue = new System.Windows.Forms.Label( );
            this.lblBarcode = new System.Windows.Forms.Label( );
            this.SuspendLayout( );
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font( "Tahoma", 16F, System.Drawing.FontStyle.Regular );
            this.label1.Location = new System.Drawing.Point( 3, 39 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 232, 29 );
            this.label1.Text = "Barcode";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point( 3, 95 );
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size( 69, 27 );
            // 
            // lblTypeValue
            // 
            this.lblTypeValue.Location = new System.Drawing.Point( 78, 95 );
            this.lblTypeValue.Name = "lblTypeValue";
            this.lblTypeValue.Size = new System.Drawing.Size( 157, 27 );
            // 
            // lblBarcode
            // 
            this.lblBarcode.Font = new System.Drawing.Font( "Tahoma", 12F, System.Drawing.FontStyle.Regular );
            this.lblBarcode.Location = new System.Drawing.Point( 3, 122 );
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Size = new System.Drawing.Size( 232, 30 );
            // 
            // frmBarcode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 238, 295 );
            this.ControlBox = false;
            this.Controls.Add( this.lblBarcode );
            this.Controls.Add( this.lblTypeValue );
            this.Controls.Add( this.lblType );
            this.Controls.Add( this.label1 );
            this.Name = "frmBarcode";
            this.Text = "Barcode";
            this.Deactivate += new System.EventHandler( this.frmBarcode_Deactivate );
            this.Activated += new System.EventHandler( this.frmBarcode_Activated );
            this.ResumeLayout( false );
        }

        #endregion

        //========================
        //= EventHandlers
        //========================

        /// <summary>
        /// When the screen is activated, read BarCode.
        /// </summary>
        private void frmBarcode_Activated( object sender, EventArgs e )
        {
            // Clears anything left from an earlier visit before the new read starts.
            ClearControls( );

            Program.Controller.Facade.OnReadBarcode += new EventHandler<ReadBarcodeEventArgs>( facade_OnReadBarcode );

            // default(BarcodeType) is the enum's zero value, and the same value is passed for
            // every read.
            Program.Controller.Facade.BarcodeRead( default( BarcodeType ), this.barcodeReadDuration );
        }

        /// <summary>
        /// When screen is deactivate, stop handheld by calling HandheldStop method on facade.
        /// </summary>
        private void frmBarcode_Deactivate( object sender, EventArgs e )
        {
            ClearControls( );

            Program.Controller.Facade.OnReadBarcode -= new EventHandler<ReadBarcodeEventArgs>( facade_OnReadBarcode );
            Program.Controller.Facade.HandheldStop( );
        }

        /// <summary>
        /// Handles the OnReadBarcode event of the facade control.
        /// </summary>
        private void facade_OnReadBarcode( object sender, ReadBarcodeEventArgs e )
        {
            // The type is turned into text here, on the event's thread, so the UI delegate
            // receives plain strings.
            this.BeginInvoke( new UpdateUIDelegate( FormUpdateMethod ), new Object[] { e.BarcodeType.ToString( ), e.Barcode } );

            // Starting the next read from inside the handler keeps scanning going. Without it,
            // only the first barcode after activation would ever be shown.
            Program.Controller.Facade.BarcodeRead( default( BarcodeType ), this.barcodeReadDuration );
        }

        //========================
        //= Methods
        //========================

        /// <summary>
        /// Updates screen
        /// </summary>
        private void FormUpdateMethod( string typeValue, string barcode )
        {
            // Setting the caption together with the values means it appears only beside an actual
            // result.
            this.lblType.Text = this.labelTypeText;

            this.lblTypeValue.Text = typeValue;

            this.lblBarcode.Text = barcode;
        }

        /// <summary>
        /// Clear controls.
        /// </summary>
        private void ClearControls( )
        {
            this.lblType.Text = string.Empty;

            this.lblTypeValue.Text = string.Empty;

            this.lblBarcode.Text = string.Empty;
        }
    }
}
