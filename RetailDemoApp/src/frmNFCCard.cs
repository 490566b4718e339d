/*
 * Shows the serial number of an NFC card held to the handheld. When the form becomes active it
 * subscribes to the facade's card-read event and starts NFC reading. When it loses activation it
 * unsubscribes and stops the handheld. Each card event is posted to the UI thread with BeginInvoke
 * before the label is changed, and the Clear button empties the label and starts reading again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrovan.HandheldApi;

namespace RetailDemoApp
{
    /// <summary>
    /// The NFC mode frame of the RetailDemoApp.
    /// </summary>
    public class frmNFCCard : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblNFCCard;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblSerialNumberValue;
        private System.Windows.Forms.Button btnClear;
        private CommonMenu commonMenu = new CommonMenu();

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
        /// Initializes a new instance of the frmNFCCard class.
        /// </summary>
        public frmNFCCard()
        {
            InitializeComponent();
            // Each form removes a different index from the first submenu of its own CommonMenu
            // instance: 4 here, 8 in the settings form, 6 in the write form, and 0 or 1 in the
            // inventory form. The index depends on CommonMenu's item order, so reordering that
            // menu changes which entry disappears.
            commonMenu.MenuItems[0].MenuItems.RemoveAt(4);
            Menu = commonMenu;
        }

        /// <summary>
        /// Eventhandler for OnReadNfcCard.
        /// </summary>
        private void frmNFCCard_Activated(object sender, EventArgs e)
        {
            // This must stay paired with the removal in Deactivate. Activated can fire many times,
            // and without the removal each activation would add another handler.
            Program.Controller.Facade.OnReadNfcCard += new EventHandler<ReadNfcCardEventArgs>(facade_OnReadNfcCard);
            Program.Controller.Facade.NfcReadStart();
        }

        /// <summary>
        /// Eventhandler for OnReadNfcCard.
        /// </summary>
        private void facade_OnReadNfcCard(object sender, ReadNfcCardEventArgs e)
        {
            // The card number is turned into text here, and the label update is queued on the
            // form's thread without blocking the caller.
            this.BeginInvoke(new UpdateUIDelegate(FormUpdateMethod), new object[] { e.CardNumber.ToString() });
        }
        private delegate void UpdateUIDelegate(string serialNumber);

        /// <summary>
        /// Eventhandler for OnReadNfcCard.
        /// </summary>
        private void frmNFCCard_Deactivate(object sender, EventArgs e)
        {
            // Removing with a new delegate instance works because delegates compare equal when
            // their target and method match.
            Program.Controller.Facade.OnReadNfcCard -= new EventHandler<ReadNfcCardEventArgs>(facade_OnReadNfcCard);
            Program.Controller.Facade.HandheldStop();
        }

        /// <summary>
        /// Resets the UI.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            lblSerialNumberValue.Text = string.Empty;
            // Reading restarts after the label is cleared, so the next card presented fills it
            // again.
            Program.Controller.Facade.NfcReadStart();
        }

        /// <summary>
        /// Only called in UI thread. Updates the UI.
        /// </summary>
        /// <param name="serialNumber">The card serial number.</param>
        private void FormUpdateMethod(string serialNumber)
        {
            lblSerialNumberValue.Text = serialNumber;
        }

        #endregion

        #region Components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for DesignerSupport - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblNFCCard = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblSerialNumberValue = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblNFCCard
            // 
            this.lblNFCCard.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblNFCCard.Location = new System.Drawing.Point(3, 39);
            this.lblNFCCard.Name = "lblNFCCard";
            this.lblNFCCard.Size = new System.Drawing.Size(232, 29);
            this.lblNFCCard.Text = "NFC Card";
            this.lblNFCCard.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Location = new System.Drawing.Point(3, 77);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(162, 23);
            this.lblSerialNumber.Text = "Card serial number";
            // 
            // lblSerialNumberValue
            // 
            this.lblSerialNumberValue.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblSerialNumberValue.Location = new System.Drawing.Point(3, 100);
            this.lblSerialNumberValue.Name = "lblSerialNumberValue";
            this.lblSerialNumberValue.Size = new System.Drawing.Size(232, 23);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(3, 126);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(100, 23);
            this.btnClear.TabIndex = 4;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // frmNFCCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblSerialNumberValue);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblNFCCard);
            this.Name = "frmNFCCard";
            this.Text = "NFC Card";
            this.Deactivate += new System.EventHandler(this.frmNFCCard_Deactivate);
            this.Activated += new System.EventHandler(this.frmNFCCard_Activated);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
