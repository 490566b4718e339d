/*
 * Wraps a System.IO.Ports.SerialPort as an ICommunicationPort. The constructor only applies port
 * settings; Connect opens the port and hooks its DataReceived event, and Disconnect unhooks the
 * event and closes the port. ReadData and WriteData report how many bytes they moved and return 0
 * instead of throwing. Connect, Disconnect and Dispose share the subscribed flag so the handler is
 * attached at most once and is detached before the port is disposed. Incoming-data notifications
 * are passed on through OnDataReceived.
 */
namespace Obrovan.HandheldApi.CommunicationPort
{
    using System;
    using System.IO.Ports;
    using Obrovan.HandheldApi.CommunicationQueue;

    public class SerialCommunicationPort : ICommunicationPort, IDisposable
    {
        private SerialPort serialPort;
        private bool disposed;
        private bool subscribed;

        public SerialCommunicationPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // Only settings are applied here; the port stays closed until Connect is called.
            serialPort = new SerialPort();
            serialPort.PortName = portName;
            serialPort.BaudRate = baudRate;
            serialPort.Parity = parity;
            serialPort.DataBits = dataBits;
            serialPort.StopBits = stopBits;
        }

        ~SerialCommunicationPort()
        {
            Dispose();
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (!disposed)
            {
                // The handler is unhooked before the port is disposed, so this instance stops
                // receiving the port's DataReceived events.
                if (subscribed)
                {
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    subscribed = false;
                }
                serialPort.Dispose();
                disposed = true;
            }
        }

        #endregion

        #region ICommunicationPort Members

        public bool Connect()
        {
            try
            {
                // Open throws if the port is missing, in use or already open; the exception is
                // caught below, so Connect returns false and Connected is left unchanged.
                serialPort.Open();
                if (serialPort.IsOpen)
                {
                    // Keeps a second Connect from attaching the same handler twice.
                    if (!subscribed)
                    {
                        serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                        subscribed = true;
                    }
                    Connected = true;
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        public bool Disconnect()
        {
            try
            {
                if (subscribed)
                {
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    subscribed = false;
                }
                serialPort.Close();
                if (!serialPort.IsOpen)
                {
                    Connected = false;
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        public bool Connected
        {
            get;
            private set;
        }

        public int WriteData(byte[] buffer, int offset, int length)
        {
            try
            {
                // If earlier bytes are still queued for output, nothing is written and 0 is
                // returned, so the caller must retry later; on success the full requested length
                // is reported.
                if (serialPort.BytesToWrite == 0) // old data must be sent first
                {
                    serialPort.Write(buffer, offset, length);
                    return length;
                }
            }
            catch (Exception)
            { }
            return 0;
        }

        public int ReadData(byte[] buffer, int offset, int length)
        {
            try
            {
                // Checking the buffered count first returns 0 at once when nothing has arrived,
                // instead of letting Read wait; when data is present, Read may return fewer than
                // length bytes.
                int size = serialPort.BytesToRead;
                if (size > 0)
                {
                    return serialPort.Read(buffer, offset, length);
                }
            }
            catch (Exception)
            { }
            return 0;
        }

        public event EventHandler OnDataReceived;

        /// <summary>
        /// Passes on the serial port as sender with its event args unchanged; SerialPort raises
        /// this on a secondary thread, so subscribers run off the caller's thread.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (OnDataReceived != null)
                OnDataReceived(sender, e);
        }

        #endregion        
    }
}
