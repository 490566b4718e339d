/*
 * Entry point. It sets up log4net and creates the Controller and the FormsManager, then runs the
 * message loop. Afterwards it disposes the Controller, then the manager, and shuts logging down
 * last.
 */
namespace RetailDemoApp
{
    using System;
    using System.Windows.Forms;
    using log4net;
    using log4net.Config;

    static class Program
    {
        private const string APPLICATION_NAME = "Handheld Retail Demo";
        private static ILog log;
        private static Controller controller;
        private static FormsManager manager;

        internal static Controller Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        internal static FormsManager Manager
        {
            get { return manager; }
            private set { manager = value; }
        }

        internal static string ApplicationName
        {
            get { return APPLICATION_NAME; }
        }

        [MTAThread]
        static void Main()
        {
            XmlConfigurator.Configure();
            log = LogManager.GetLogger("Programm");
            log.Debug("******************* APPLICATION START **************************");

            // Created before any form, because the screens reach the facade, session and port
            // through Program.Controller.
            controller = new Controller();

            Program.manager = new FormsManager();
            // Returns only when the given form closes. Cleanup follows after that.
            Application.Run(manager.GetCurrentForm());

            if (Controller != null)
            {
                // dispose connection with the device if it exists
                Controller.Dispose();
            }

            // dispose resources
            Manager.Dispose();

            log.Debug("******************* APPLICATION STOP **************************");
            // Flushes the appenders, so the stop message above is written out.
            LogManager.Shutdown();
        }
    }
}
