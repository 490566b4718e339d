namespace Obrovan.HandheldApi.CommunicationQueue
{
    using System;

    /// <summary>
    /// This interface specifies the communication with the handheld trough using a queue.
    /// </summary>
    internal interface ICommunicationQueue : IDisposable
    {
        /// <summary>
        /// Occurs when a response is received from the handheld.
        /// </summary>
        event EventHandler<ResponseReceivedEventArgs> OnResponseReceived;

        /// <summary>
        /// Sets the command, and the data the command must carry, that needs to be send to the handheld into the gueue.
        /// </summary>
        /// <param name="command">The command to be send.</param>
        /// <param name="data">Data to be send with the command.</param>
        void SendCommand(Session.Command command, byte[] data);
    }
}
