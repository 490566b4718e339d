/*
 * Carries one decoded response telegram from the receive thread to subscribers: its response code
 * and the data bytes found between that code and the checksum.
 */
using System;

namespace Obrovan.HandheldApi.CommunicationQueue
{
    internal class ResponseReceivedEventArgs : EventArgs
    {
        private Session.Response _response;
        private byte[] _data;

        public Session.Response Response
        {
            get { return _response; }
            set { _response = value; }
        }

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public ResponseReceivedEventArgs(Session.Response response, byte[] data)
        {
            Response = response;
            Data = data;
        }
    }
}
