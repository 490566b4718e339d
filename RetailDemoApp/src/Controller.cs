/*
 * Builds and owns the handheld stack for the app. It initialises the TDT engine with two tag
 * definitions, opens a Bluetooth port, wraps the port in a Session and builds a PresentationFacade
 * on that session. Forms reach the device through the Session and Facade of Program.Controller.
 * Dispose tears these down facade first, then port, then session.
 */
using System;
using Obrovan.HandheldApi;
using Obrovan.HandheldApi.CommunicationPort;
using Obrovan.HandheldApi.CommunicationQueue;
using Obrovan.EPC.TDT;

namespace RetailDemoApp
{
    /// <summary>
    /// The Controller for the Retail Demo.
    /// </summary>
    public class Controller : IDisposable
    {

        #region Properties
        /// <summary>
        /// ICommunicationport that holds the BlueToothPort.
        /// </summary>
        public ICommunicationPort Port { get; private set; }

        /// <summary>
        /// The Session class that holds the Detector.
        /// </summary>
        public Session Session { get; private set;}

        /// <summary>
        /// PresentationFacade with the tags.
        /// </summary>
        public PresentationFacade Facade { get; private set; }
        #endregion

        /// <summary>
        /// Creates a CommunicationPort. Calls the Presentation facade.
        /// </summary>
        public Controller()
        {
            // Initialize the TDT engine.
            TDTEngine engine = new TDTEngine();
            XmlDefinitions[] xmlDefinition = { XmlDefinitions.EPC_Tag_2, XmlDefinitions.EPC_Tag_ISO_3 };
            engine.Initialize( xmlDefinition );

            // BlueToothPort and Session
            Port = new BluetoothCommunicationPort();
            // The session is built on the port, and the facade below is built on the session, so
            // the port must exist first.
            Session = new Session( Port, true );

            Facade = new PresentationFacade( Session );
        }

        /// <summary>
        /// Disposes the facade, the port and the session.
        /// </summary>
        public void Dispose()
        {
            // All three are assigned together in the constructor, so checking Session alone guards
            // all three calls. The facade, which was built on the session, is disposed before the
            // port and the session.
            if( Session != null )
            {
                Facade.Dispose();
                Port.Dispose();
                Session.Dispose();
            }
        }
    }
}
