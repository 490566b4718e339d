/*
 * Holds the user while the handheld is discovered and connected, then returns to the screen shown
 * before. On activation it listens for the session's connect event and for the Bluetooth port's
 * multiple-handhelds event, which opens ChooseReaderDialog so the user can pick a reader. The
 * connect event arrives off the UI thread and is posted to OnConnectAsync. That method re-enables
 * the menu, informs the user and asks the FormsManager to show the previous form. Deactivation
 * detaches both handlers, so the events are handled only while this screen is active.
 */
using System;
using System.Windows.Forms;
using Obrovan.HandheldApi;
using Obrovan.HandheldApi.CommunicationPort;

namespace RetailDemoApp
{
    /// <summary>
    /// On this screen application waits until connection is established.
    /// When it is, user is notified appropriately and the previous screen is showed again.
    /// </summary>
    public partial class frmWaitScreen : Form
    {
        //common menu
        private CommonMenu commonMenu = new CommonMenu( );

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMessage;

        /// <summary>
        /// Initializes a new instance of the frmWaitScreen class.
        /// </summary>
        public frmWaitScreen( )
        {
            InitializeComponent( );
            // The full menu is kept here. Its entries are disabled on activation and re-enabled on
            // connect.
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
            this.lblMessage = new System.Windows.Forms.Label( );
            this.SuspendLayout( );
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font( "Tahoma", 16F, System.Drawing.FontStyle.Regular );
            this.lblMessage.Location = new System.Drawing.Point( 3, 86 );
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size( 232, 102 );
            this.lblMessage.Text = "Message...";
            // 
            // frmWaitScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 238, 295 );
            this.ControlBox = false;
            this.Controls.Add( this.lblMessage );
            this.Name = "frmWaitScreen";
            this.Text = "Wait";
            this.Deactivate += new System.EventHandler( this.frmWaitScreen_Deactivate );
            this.Activated += new System.EventHandler( this.frmWaitScreen_Activated );
            this.ResumeLayout( false );
        }

        #endregion

        //========================
        //= EventHandlers
        //========================

        /// <summary>
        /// Handles the Activated event of the frmWaitScreen control.
        /// 1.) Subsribes to two events. One of them lets the user choose a reader when several are found, and the other is triggered when the connection is made.
        /// 2.) Disables every menu item but the Exit item.
        /// 3.) Tells the user to wait while the connection is established.
        /// </summary>
        private void frmWaitScreen_Activated( object sender, EventArgs e )
        {
            // The next line requires Controller.Port to be a BluetoothCommunicationPort, because
            // the as cast yields null for any other type.
            Program.Controller.Session.OnSessionHandheldConnect += new EventHandler<EventArgs>( Session_OnSessionHandheldConnect );
            ( Program.Controller.Port as BluetoothCommunicationPort ).OnMultipleHandheldsFound += new EventHandler<MultipleHandheldsFoundEventArgs>( frmWaitScreen_OnMultipleHandheldsFound );
            // Leaves only Exit usable, so no reader screen can be opened before the connection
            // exists.
            DisableMenuItems( );

            // This text stays on screen until OnConnectAsync moves to another form.
            this.lblMessage.Text = "Discovering and connecting to !d hand.\r\nPlease wait...";
        }

        /// <summary>
        /// Handles the established connection by passing it on to the UI thread.
        /// </summary>
        private void Session_OnSessionHandheldConnect( object sender, EventArgs e )
        {
            // BeginInvoke queues OnConnectAsync on the UI thread and returns at once, so the
            // session's thread is not held while the message box waits for the user.
            this.BeginInvoke( new EventHandler( OnConnectAsync ) );
        }

        /// <summary>
        /// Ask the user which one of the devices to choose, and return the selected value.
        /// </summary>
        private void frmWaitScreen_OnMultipleHandheldsFound( object sender, MultipleHandheldsFoundEventArgs e )
        {
            // ShowDialog blocks this handler until the dialog closes, so the index below is set
            // before the handler returns to the port.
            ChooseReaderDialog dialog = new ChooseReaderDialog( e.Readers.RearedNames );
            DialogResult result = dialog.ShowDialog( );
            // An OK result uses the list's SelectedIndex, which is -1 when Ok was tapped with
            // nothing selected. Any other result picks index 0. For example, with three readers,
            // choosing the second and tapping Ok gives 1, while closing the dialog another way
            // gives 0.
            e.Readers.selectedReaderIndex = result == DialogResult.OK ? dialog.lbxDiscoveredReaders.SelectedIndex : 0;
        }

        /// <summary>
        /// Unsubscribes from both events.
        /// </summary>
        private void frmWaitScreen_Deactivate( object sender, EventArgs e )
        {
            // Mirrors the two subscriptions in Activated. Delegates with the same target and
            // method compare equal, so these removals detach them.
            Program.Controller.Session.OnSessionHandheldConnect -= new EventHandler<EventArgs>( Session_OnSessionHandheldConnect );
            ( Program.Controller.Port as BluetoothCommunicationPort ).OnMultipleHandheldsFound -= new EventHandler<MultipleHandheldsFoundEventArgs>( frmWaitScreen_OnMultipleHandheldsFound );
        }

        //========================
        //= Methods
        //========================

        /// <summary>
        /// Notifies the user about the established connection
        /// Then shows the previous screen again.
        /// </summary>
        private void OnConnectAsync( object sender, EventArgs e )
        {
            // Enables every entry again, including those disabled at activation.
            EnableMenuItems( );
            // MessageBox.Show blocks until it is dismissed, so the previous form is shown only
            // after the user confirms.
            MessageBox.Show( "!d hand is paired and connected to the phone!", "RetailDemoApp", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1 );

            //pozvati sledece formu
            Program.Manager.ShowForm( Program.Manager.PreviousForm );
        }

        /// <summary>
        /// Enables every menu item
        /// </summary>
        private void EnableMenuItems( )
        {
            // Enables all entries without exception, undoing DisableMenuItems.
            foreach ( MenuItem menuItem in this.commonMenu.MenuItems[ 0 ].MenuItems )
            {
                menuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Disables every menu item but the "Exit"
        /// </summary>
        private void DisableMenuItems( )
        {
            foreach ( MenuItem menuItem in this.commonMenu.MenuItems[ 0 ].MenuItems )
            {
                // An exact match on "Exit" keeps that entry usable, so the user can leave while
                // waiting.
                if ( menuItem.Text != "Exit" )
                {
                    menuItem.Enabled = false;
                }
            }
        }
    }
}
