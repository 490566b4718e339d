/*
 * Writes an EPC typed as hex to a tag. The button checks the text: it must be non-empty, have a
 * length that is a multiple of four, and hold only hex digits. If it passes, the text is turned
 * into an EpcCode and the facade is asked to write it. The result arrives as one of five facade
 * events, which are subscribed on activation and removed on deactivation. Each handler posts a
 * message key to ShowMessageBoxAsync on the UI thread; validation errors call that method
 * directly. Activation also clears the input and the status label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrovan.HandheldApi;
using Obrovan.EPC.TDT;
using System.Text.RegularExpressions;

namespace RetailDemoApp
{
    /// <summary>
    /// The WriteEPC mode frame of the RetailDemoApp.
    /// </summary>
    public class frmWriteEPC : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbEPCCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button checkValue;
        private System.Windows.Forms.Label readyToWrite;

        private CommonMenu commonMenu = new CommonMenu();

        #region Constructor and UI update

        /// <summary>
        /// Initializes a new instance of the frmWriteEPC class.
        /// </summary>
        public frmWriteEPC()
        {
            InitializeComponent();
            // Removes index 6 from the first submenu of this form's own menu.
            commonMenu.MenuItems[0].MenuItems.RemoveAt(6);
            Menu = commonMenu;
        }

        /// <summary>
        /// Eventhandler for write.
        /// </summary>
        private void frmWriteEPC_Activated( object sender, EventArgs e )
        {
            // Any handler added here must also be removed in Deactivate, or it will be attached
            // again on each activation.
            Program.Controller.Facade.OnSucceedWriteEpc += new EventHandler<EventArgs>( facade_OnSucceedWriteEpc );
            Program.Controller.Facade.OnFailWriteEpcMultipleRead += new EventHandler<EventArgs>( Facade_OnFailWriteEpcMultipleRead );
            Program.Controller.Facade.OnFailWriteEpcZeroRead += new EventHandler<EventArgs>( Facade_OnFailWriteEpcZeroRead );
            Program.Controller.Facade.OnFailWriteEpcWriteFailed += new EventHandler<EventArgs>( Facade_OnFailWriteEpcWriteFailed );
            Program.Controller.Facade.OnFailWriteEpcVerificationFailed += new EventHandler<EventArgs>( Facade_OnFailWriteEpcVerificationFailed );
            // Both fields are cleared each time the form becomes active, so returning to it starts
            // blank.
            tbEPCCode.Text = string.Empty;
            readyToWrite.Text = string.Empty;
        }

        /// <summary>
        /// Eventhandler for write.
        /// </summary>
        private void frmWriteEPC_Deactivate( object sender, System.EventArgs e )
        {
            Program.Controller.Facade.OnSucceedWriteEpc -= new EventHandler<EventArgs>( facade_OnSucceedWriteEpc );
            Program.Controller.Facade.OnFailWriteEpcMultipleRead -= new EventHandler<EventArgs>( Facade_OnFailWriteEpcMultipleRead );
            Program.Controller.Facade.OnFailWriteEpcZeroRead -= new EventHandler<EventArgs>( Facade_OnFailWriteEpcZeroRead );
            Program.Controller.Facade.OnFailWriteEpcWriteFailed -= new EventHandler<EventArgs>( Facade_OnFailWriteEpcWriteFailed );
            Program.Controller.Facade.OnFailWriteEpcVerificationFailed -= new EventHandler<EventArgs>( Facade_OnFailWriteEpcVerificationFailed );
            // The handheld is stopped after all five handlers are detached.
            Program.Controller.Facade.HandheldStop();
        }

        /// <summary>
        /// Shows a message when write failed because of verification.
        /// </summary>
        private void Facade_OnFailWriteEpcVerificationFailed( object sender, EventArgs e )
        {
            // All four failure events post the same "fail" key, so the user sees one message
            // whatever caused the failure.
            this.BeginInvoke( new MessageBoxDelegate( ShowMessageBoxAsync ), new object[] { "fail" } );
        }

        /// <summary>
        /// Shows a message when write failed.
        /// </summary>
        private void Facade_OnFailWriteEpcWriteFailed( object sender, EventArgs e )
        {
            this.BeginInvoke( new MessageBoxDelegate( ShowMessageBoxAsync ), new object[] { "fail" } );
        }

        /// <summary>
        /// Shows a message when no tag is in the field.
        /// </summary>
        private void Facade_OnFailWriteEpcZeroRead( object sender, EventArgs e )
        {
            this.BeginInvoke( new MessageBoxDelegate( ShowMessageBoxAsync ), new object[] { "fail" } );
        }

        /// <summary>
        /// Shows a message when multiple tags in the field.
        /// </summary>
        private void Facade_OnFailWriteEpcMultipleRead( object sender, EventArgs e )
        {
            this.BeginInvoke( new MessageBoxDelegate( ShowMessageBoxAsync ), new object[] { "fail" } );
        }

        /// <summary>
        /// Eventhandler for the OnSucceedWriteEpc event.
        /// </summary>
        private void facade_OnSucceedWriteEpc( object sender, EventArgs e )
        {
            // A successful write posts the "done" key, which shows the success box.
            this.BeginInvoke( new MessageBoxDelegate( ShowMessageBoxAsync ), new object[] { "done" } );
        }

        /// <summary>
        /// Call to check the field content, writes only when valid HEX input.
        /// </summary>
        private void checkValue_Click( object sender, EventArgs e )
        {
            CheckForWrite();
        }

        /// <summary>
        /// Checks the hex input field.
        /// </summary>
        /// <returns>bool true is string is valid hex.</returns>
        private bool IsValidHexString()
        {
            // The checks run in a fixed order. Empty text is caught here first, because a length
            // of 0 would pass the multiple-of-four test (0 % 4 == 0).
            if( tbEPCCode.Text.Length == 0 )
            {
                // Called directly because the click handler already runs on the UI thread. The box
                // is modal, and false is returned after it closes.
                ShowMessageBoxAsync( "zero" );
                return false;
            }
            // Length is checked before content. For example, "30340" (length 5) and "xyz" both
            // give "multi", while "xyz1" passes this step and fails the hex test.
            if( !( tbEPCCode.Text.Length % 4 == 0 ) )
            {
                ShowMessageBoxAsync( "multi" );
                return false;
            }
            // The anchored pattern requires every character to be a hex digit in either case. For
            // example, "30f4" passes and "30G4" fails.
            if( !( Regex.IsMatch( tbEPCCode.Text, "^[0-9a-fA-F]+$" ) ) )
            {
                ShowMessageBoxAsync( "hex" );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the string input.
        /// </summary>
        private void CheckForWrite( )
        {
            if( IsValidHexString() )
            {
                // The status text is set only after validation passes and before the write is
                // requested. It is not cleared by later input errors; only activation empties it.
                readyToWrite.Text = "Value is in proper format.";
                Invalidate();
                try
                {
                    // The catch covers both the EpcCode constructor and the write call. The
                    // write's outcome is reported later through the facade events, not returned
                    // here.
                    Program.Controller.Facade.RfidWriteEpc( new EpcCode( tbEPCCode.Text ) );
                }
                catch( TDTTranslationException )
                {
                    // Posted rather than called directly, so the box appears after this click
                    // handler returns.
                    this.BeginInvoke( new MessageBoxDelegate( ShowMessageBoxAsync ), new object[] { "invalid" } );
                }
            }
        }
        private delegate void ValidateStringDelegate();

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="error">string error type.</param>
        private void ShowMessageBoxAsync( string error )
        {
            // Each key is compared as a string: "zero", "multi", "hex" and "invalid" come from
            // input checks, and "done" and "fail" come from the write events. Any other key shows
            // nothing.
            if( error == "zero" )
                MessageBox.Show( "Input cannot have a zero length.",
                    "Input error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );
            else if( error == "multi" )
                MessageBox.Show( "Input length should be a multiple of four.",
                    "Input error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );
            else if( error == "hex" )
                MessageBox.Show( "Input is not hexadecimal.",
                    "Input error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );
            else if( error == "done" )
                MessageBox.Show( "Writing tag succeeded.",
                    "Write succeeded", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 );
            else if( error == "fail" )
                MessageBox.Show( "Writing tag failed.",
                    "Write failed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1 );
            else if( error == "invalid" )
                MessageBox.Show( "Input value is not in valid format.",
                    "Input error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );

        }
        /// <summary>
        /// Has the same signature as ShowMessageBoxAsync, so the handlers can pass it to
        /// BeginInvoke with one string argument.
        /// </summary>
        private delegate void MessageBoxDelegate( string error );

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
            this.label2 = new System.Windows.Forms.Label();
            this.tbEPCCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkValue = new System.Windows.Forms.Button();
            this.readyToWrite = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(232, 23);
            this.label2.Text = "Hex value, length is multiple of four:";
            // 
            // tbEPCCode
            // 
            this.tbEPCCode.Location = new System.Drawing.Point(3, 120);
            this.tbEPCCode.Name = "tbEPCCode";
            this.tbEPCCode.Size = new System.Drawing.Size(232, 23);
            this.tbEPCCode.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 29);
            this.label1.Text = "Write EPC";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // checkValue
            // 
            this.checkValue.Location = new System.Drawing.Point(135, 149);
            this.checkValue.Name = "checkValue";
            this.checkValue.Size = new System.Drawing.Size(100, 23);
            this.checkValue.TabIndex = 4;
            this.checkValue.Text = "Check value";
            this.checkValue.Click += new System.EventHandler(this.checkValue_Click);
            // 
            // readyToWrite
            // 
            this.readyToWrite.Location = new System.Drawing.Point(3, 175);
            this.readyToWrite.Name = "readyToWrite";
            this.readyToWrite.Size = new System.Drawing.Size(232, 20);
            this.readyToWrite.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // frmWriteEPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.readyToWrite);
            this.Controls.Add(this.checkValue);
            this.Controls.Add(this.tbEPCCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "frmWriteEPC";
            this.Text = "Write";
            this.Deactivate += new System.EventHandler(this.frmWriteEPC_Deactivate);
            this.Activated += new System.EventHandler(this.frmWriteEPC_Activated);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
