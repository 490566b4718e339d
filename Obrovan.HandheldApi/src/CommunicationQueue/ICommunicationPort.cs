/*
 * Abstracts a byte link to the handheld; offset and length pick the slice of the caller's buffer
 * that WriteData and ReadData use.
 */
namespace Obrovan.HandheldApi.CommunicationQueue
{
    using System;

    public interface ICommunicationPort : IDisposable
    {
        /// <summary>
        /// Carries no payload, so the received bytes are fetched with ReadData.
        /// </summary>
        event EventHandler OnDataReceived;

        /// <summary>
        /// Connects this instance.
        /// </summary>
        bool Connect();

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        bool Disconnect();

        bool Connected { get; }
        int WriteData(byte[] buffer, int offset, int length);

        int ReadData(byte[] buffer, int offset, int length);

    }
}
