/*
 * Application entry point. It configures log4net, creates the shared Controller and the
 * FormsManager, and runs the message loop on the manager's current form. When the loop ends, it
 * disposes the Controller and then the manager. Logging shuts down last, so the stop message is
 * still written.
 */
using System;
using System.Windows.Forms;
using log4net;
using log4net.Config;

namespace RetailDemoApp
{
    /// <summary>
    /// Program class.
    /// Holds the main method for the retail demo app.
    /// Application presentation layer.
    /// </summary>
    static class Program
    {
        private const string APPLICATION_NAME = "Handheld Retail Demo";
        private static ILog log;
        /// <summary>
        /// Shared by every screen through Program.Controller. It is created before any form, so the
        /// forms' Activated handlers can reach its facade, session and port.
        /// </summary>
        private static Controller controller;
        private static FormsManager manager;

        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        /// <value>The controller.</value>
        internal static Controller Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        /// <summary>
        /// Gets or sets the forms manager.
        /// </summary>
        /// <value>The manager.</value>
        internal static FormsManager Manager
        {
            get { return manager; }
            private set { manager = value; }
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        internal static string ApplicationName
        {
            get { return APPLICATION_NAME; }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Loads the log4net configuration from the application's configuration before any
            // logger is used.
            XmlConfigurator.Configure();
            log = LogManager.GetLogger("Programm");
            log.Debug("******************* APPLICATION START **************************");

            controller = new Controller();

            Program.manager = new FormsManager();
            // Blocks until the form passed in is closed. The cleanup below runs only after that.
            Application.Run(manager.GetCurrentForm());

            // Controller has an internal setter and could have been set to null, hence the check
            // before disposing.
            if (Controller != null)
            {
                // dispose connection with the device if it exists
                Controller.Dispose();
            }
            // dispose resources
            Manager.Dispose();

            log.Debug("******************* APPLICATION STOP **************************");
            // Flushes and closes the appenders, so nothing should be logged after this call.
            LogManager.Shutdown();
        }
    }
}
