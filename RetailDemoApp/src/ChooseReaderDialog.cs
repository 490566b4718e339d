/*
 * A modal list from which the user picks one of several discovered readers. After ShowDialog
 * returns, the caller reads the choice from the public list box.
 */
namespace RetailDemoApp
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class ChooseReaderDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOk;
        /// <summary>
        /// Public so the caller can read SelectedIndex once the dialog has closed.
        /// </summary>
        public System.Windows.Forms.ListBox lbxDiscoveredReaders;

        public ChooseReaderDialog(List<string> readers)
        {
            this.InitializeComponent();
            // Names are added in the order given, so a list index equals the position in readers.
            foreach (string reader in readers)
            {
                this.lbxDiscoveredReaders.Items.Add(reader);
            }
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lbxDiscoveredReaders = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbxDiscoveredReaders
            // 
            this.lbxDiscoveredReaders.Location = new System.Drawing.Point(3, 105);
            this.lbxDiscoveredReaders.Name = "lbxDiscoveredReaders";
            this.lbxDiscoveredReaders.Size = new System.Drawing.Size(231, 114);
            this.lbxDiscoveredReaders.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(231, 49);
            this.label1.Text = "Please select one of discovered readers:";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(134, 225);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // ChooseReaderDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbxDiscoveredReaders);
            this.Menu = this.mainMenu1;
            this.Name = "ChooseReaderDialog";
            this.Text = "ChooseReaderDialog";
            this.ResumeLayout(false);
        }

        #endregion

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK, even
            // when no reader is selected.
            this.DialogResult = DialogResult.OK;
        }
    }
}
