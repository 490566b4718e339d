/*
 * Turns commands into framed telegrams and streams them to a communication port on a background
 * send thread. A background receive thread reads bytes, rebuilds response telegrams from them and
 * raises OnResponseReceived for each one. SendCommand appends to a shared send buffer under
 * sendBufferSync and wakes the send thread, and the port's data event wakes the receive thread.
 * The send thread also reconnects a dropped port and clears the receive buffer while doing so.
 * Both loops stop once Disposed is set, and Dispose waits for them before closing the wake-up
 * events.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Obrovan.HandheldApi.CommunicationQueue
{
    internal class CommunicationQueue : ICommunicationQueue, IDisposable
    {
        /// <summary>
        /// Guards sendBuffer, which SendCommand callers and the send thread both replace.
        /// </summary>
        private object sendBufferSync = new object();
        /// <summary>
        /// Guards receiveBuffer, which the receive thread and the send thread's reconnect loop both
        /// replace.
        /// </summary>
        private object receiveBufferSync = new object();
        private object disposedSync = new object();

        /// <summary>
        /// Marks a short telegram, whose length is held in one byte.
        /// </summary>
        private const byte StartByte = 0x06;
        /// <summary>
        /// Marks a long telegram, whose length is held in two bytes, high byte first.
        /// </summary>
        private const byte StartByteLong = 0x07;
        private ICommunicationPort port;
        private Thread receiveThread;
        private Thread sendThread;
        private AutoResetEvent receiveEvent;
        private AutoResetEvent sendEvent;
        private byte[] sendBuffer;
        private byte[] receiveBuffer;
        private bool disposed;
        /// <summary>
        /// Locked because callers, both worker threads and the finalizer read or set it.
        /// </summary>
        public bool Disposed
        {
            get
            {
                bool result;
                lock (disposedSync)
                {
                    result = disposed;
                }
                return result;
            }
            set
            {
                lock (disposedSync)
                {
                    disposed = value;
                }
            }
        }

        public CommunicationQueue(ICommunicationPort port)
        {
            this.port = port;
            // The handler only signals the receive thread, which also polls every second without
            // it.
            this.port.OnDataReceived += new EventHandler(port_OnDataReceived);
            this.receiveEvent = new AutoResetEvent(false);
            this.sendEvent = new AutoResetEvent(false);
            this.sendBuffer = new byte[0];
            this.receiveBuffer = new byte[0];
            // Both threads run from construction onward; as background threads they do not keep
            // the process alive.
            sendThread = new Thread(new ThreadStart(this.SendThreadExecute));
            receiveThread = new Thread(new ThreadStart(this.ReceiveThreadExecute));
            sendThread.IsBackground = true;
            receiveThread.IsBackground = true;
            sendThread.Start();
            receiveThread.Start();
        }

        void port_OnDataReceived(object sender, EventArgs e)
        {
            receiveEvent.Set();
        }

        /// <summary>
        /// Calls made after disposal are ignored; telegrams are queued in call order.
        /// </summary>
        public void SendCommand(Session.Command command, byte[] data)
        {
            if (!this.Disposed)
            {
                lock (sendBufferSync)
                {
                    byte[] telegram = this.EncodeCommand(command, data);
                    byte[] tmpSendBuffer = sendBuffer;
                    // The buffer is regrown by copying; the send thread later cuts sent bytes off
                    // the front.
                    sendBuffer = new byte[sendBuffer.Length + telegram.Length];
                    tmpSendBuffer.CopyTo(sendBuffer, 0);
                    telegram.CopyTo(sendBuffer, tmpSendBuffer.Length);
                    sendEvent.Set();
                }
            }
        }

        /// <summary>
        /// Layout is start byte, length byte (total size minus one), command, data, checksum, so
        /// the total is data.Length + 4. Example: command 0x10 with data {0x01} gives 06 04 10 01
        /// EB.
        /// </summary>
        private byte[] EncodeCommand(Session.Command command, byte[] data)
        {
            byte[] result = new byte[data.Length + 4];
            result[0] = StartByte;
            result[1] = (byte)(3 + data.Length);
            result[2] = (byte)command;
            for (int i = 0; i < data.Length; ++i)
            {
                result[3 + i] = data[i];
            }
            int checksum = 0x100;
            // Subtracts every byte after the start byte, so those bytes plus the checksum add up
            // to a multiple of 256; in the example 0x100 - 0x04 - 0x10 - 0x01 = 0xEB.
            for (int i = 1; i < data.Length + 3; ++i)
            {
                checksum = checksum - result[i];
            }
            result[3 + data.Length] = (byte)(checksum & 0xFF);
            return result;
        }

        private void SendThreadExecute()
        {
            try
            {
                while (!this.Disposed)
                {
                    if (port.Connected)
                    {
                        // The one-second timeout makes the loop recheck the buffer and Disposed
                        // even without a signal.
                        sendEvent.WaitOne(1000, false);
                        bool end = false;
                        while (!end && !this.Disposed)
                        {
                            lock (sendBufferSync)
                            {
                                if (sendBuffer.Length > 0)
                                {
                                    // WriteData may take only part of the buffer; the unsent rest
                                    // is kept at the front and retried, while a zero return ends
                                    // this round until the next wake-up.
                                    int sentBytes = port.WriteData(sendBuffer, 0, sendBuffer.Length);
                                    if (sentBytes > 0)
                                    {
                                        byte[] tmpSendBuffer = sendBuffer;
                                        sendBuffer = new byte[tmpSendBuffer.Length - sentBytes];
                                        for (int i = sentBytes; i < tmpSendBuffer.Length; ++i)
                                        {
                                            sendBuffer[i - sentBytes] = tmpSendBuffer[i];
                                        }

                                        end = sendBuffer.Length == 0;
                                    }
                                    else
                                    {
                                        end = true;
                                    }
                                }
                                else
                                {
                                    end = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Tries Connect once per second until the port reports connected or the
                        // queue is disposed.
                        while (!port.Connected && !Disposed)
                        {
                            Thread.Sleep(1000);
                            // Partial frames from the lost connection are dropped so they cannot
                            // join with bytes from the new link.
                            lock (receiveBufferSync)
                            {
                                receiveBuffer = new byte[0];
                            }
                            port.Connect();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ReceiveThreadExecute()
        {
            try
            {
                // Size of each chunk read from the port; longer telegrams are assembled across
                // several reads.
                int bufferSize = 1024;
                byte[] receiveTmpBuffer = new byte[bufferSize];
                while (!this.Disposed)
                {
                    if (port.Connected)
                    {
                        // Times out after one second so Disposed and the port state are rechecked.
                        receiveEvent.WaitOne(1000, false);
                        bool end = false;
                        while (!end && !this.Disposed)
                        {
                            // Keeps reading until the port returns no bytes, and only then waits
                            // again.
                            int receivedBytes = port.ReadData(receiveTmpBuffer, 0, bufferSize);
                            if (receivedBytes > 0)
                            {
                                List<ResponseReceivedEventArgs> responses = new List<ResponseReceivedEventArgs>();
                                lock (receiveBufferSync)
                                {
                                    byte[] tmpBuffer = receiveBuffer;
                                    receiveBuffer = new byte[tmpBuffer.Length + receivedBytes];
                                    tmpBuffer.CopyTo(receiveBuffer, 0);
                                    for (int i = 0; i < receivedBytes; ++i)
                                    {
                                        receiveBuffer[tmpBuffer.Length + i] = receiveTmpBuffer[i];
                                    }

                                    // Four bytes is the smallest frame: start, length, response
                                    // code, checksum.
                                    while (receiveBuffer.Length >= 4)
                                    {
                                        ResponseReceivedEventArgs response = null;
                                        // Compared after parsing to tell whether the parser
                                        // removed bytes.
                                        int bufferedBytes = receiveBuffer.Length;
                                        response = this.TryParseResponse();
                                        if (response == null)
                                        {
                                            // A dropped frame or skipped noise lets the next frame be parsed;
                                            // an incomplete frame waits for more bytes.
                                            if (receiveBuffer.Length < bufferedBytes)
                                                continue;
                                            break;
                                        }

                                        responses.Add(response);
                                    }
                                }

                                // Handlers run here, after the lock is released, in the order the
                                // frames were parsed.
                                if (responses.Count > 0)
                                {
                                    foreach (ResponseReceivedEventArgs response in responses)
                                    {
                                        DoResponseReceived(response);
                                    }
                                }
                            }
                            else
                            {
                                end = true;
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Try to parse a response result from the receive buffer.
        /// </summary>
        /// <remarks>
        /// Note: This method MUST be synchronized by external code (eg. lock (this.receiveBufferSync))
        /// </remarks>
        /// <returns>the parsed response, or null if no valid response could be parsed from the receive buffer</returns>
        private ResponseReceivedEventArgs TryParseResponse()
        {
            ResponseReceivedEventArgs result = null;
            
            // Move to next starting byte
            int offset = 0;
            // If no start byte exists, offset reaches the end and the whole buffer is discarded
            // below.
            while (offset < receiveBuffer.Length && receiveBuffer[offset] != StartByte && receiveBuffer[offset] != StartByteLong)
            {
                ++offset;
            }

            if (offset > 0)
            {
                // This is not the first byte in the buffer; move to the next starting byte
                byte[] tmpBuffer = receiveBuffer;
                receiveBuffer = new byte[receiveBuffer.Length - offset];
                for (int i = offset; i < tmpBuffer.Length; ++i)
                {
                    receiveBuffer[i - offset] = tmpBuffer[i];
                }
            }

            if (receiveBuffer.Length >= 4)
            {
                // Enough bytes to expect a legal message start
                bool isLongTelegram = (receiveBuffer[0] == StartByteLong);
                // The length field is the frame size minus one. Short example: 06 04 … gives 5
                // bytes; long example: 07 00 05 … gives 6. dataIndex points at the response code.
                int telegramLength = isLongTelegram ? ((receiveBuffer[1] << 8) + receiveBuffer[2]) + 1 : receiveBuffer[1] + 1;
                int dataIndex = isLongTelegram ? 3 : 2;

                if (receiveBuffer.Length >= telegramLength)
                {
                    // Enough bytes available to expect a message
                    int checksum = 0;
                    // Recomputes the sender's checksum over every byte between the start byte and
                    // the checksum byte.
                    for (int i = 1; i < telegramLength - 1; ++i)
                    {
                        checksum -= receiveBuffer[i];
                    }

                    // The size check makes sure the response code and checksum both fit inside the
                    // frame. For 06 04 10 01 EB, 0 - 0x04 - 0x10 - 0x01 masked gives 0xEB, which
                    // matches.
                    if (telegramLength >= dataIndex + 2 && receiveBuffer[telegramLength - 1] == (checksum & 0xFF))
                    {
                        // Response valid; create response object
                        Session.Response response = (Session.Response)receiveBuffer[dataIndex];
                        // Data length is the frame size less the header and checksum: 5 - 2 - 2 =
                        // 1 in the example, giving {0x01}.
                        byte[] data = new byte[telegramLength - 1 - dataIndex - 1];
                        for (int i = 0; i < data.Length; ++i)
                        {
                            data[i] = receiveBuffer[i + dataIndex + 1];
                        }

                        result = new ResponseReceivedEventArgs(response, data);
                    }

                    // In all cases: remove the received data from the receive buffer
                    byte[] tmpBuffer = receiveBuffer;
                    // A frame with a bad checksum is removed whole, so parsing continues at the
                    // byte after it.
                    receiveBuffer = new byte[receiveBuffer.Length - telegramLength];
                    for (int i = telegramLength; i < tmpBuffer.Length; ++i)
                    {
                        receiveBuffer[i - telegramLength] = tmpBuffer[i];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Invoke OnResponseReceived
        /// </summary>
        /// <remarks>
        /// OnResponseReceived shouldn't be fired when there's a lock on receiveBufferSync,
        /// so that subscribers don't run while that lock is held.
        /// </remarks>
        /// <param name="args">arguments to pass to OnResponseReceived subscribers</param>
        private void DoResponseReceived(ResponseReceivedEventArgs args)
        {
            // With no subscribers the response is dropped.
            if (OnResponseReceived != null)
            {
                OnResponseReceived(this, args);
            }
        }

        public event EventHandler<ResponseReceivedEventArgs> OnResponseReceived;

        /// <summary>
        /// Only the first call does the teardown; later calls, including the one from the
        /// finalizer, return at once.
        /// </summary>
        public void Dispose()
        {
            lock (disposedSync)
            {
                if (!disposed)
                {
                    disposed = true;
                }
                else
                {
                    return;
                }
            }
            port.OnDataReceived -= new EventHandler(port_OnDataReceived);
            // Each loop rechecks Disposed after at most a one-second wait or sleep, so the joins
            // normally return well before the ten-second limit.
            sendThread.Join(10000);
            receiveThread.Join(10000);
            sendEvent.Close();
            receiveEvent.Close();
        }

        /// <summary>
        /// Runs Dispose if the owner never called it.
        /// </summary>
        ~CommunicationQueue()
        {
            Dispose();
        }
    }
}
