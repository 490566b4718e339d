using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Obrovan.HandheldApi.CommunicationQueue;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using System.Threading;
using InTheHand.Net.Bluetooth;

namespace Obrovan.HandheldApi.CommunicationPort
{
    public class BluetoothCommunicationPort : ICommunicationPort, IDisposable
    {
        List<BluetoothDeviceInfo> handheldDevices = new List<BluetoothDeviceInfo>();

        int selectedHandheldIndex;

        private BluetoothClient btClient = null;    // Create the client - used to create endpoints and connections.
        private BluetoothEndPoint ep = null;
        private NetworkStream deviceStream;         // read/write stream for incoming and outgoing data
        private Thread dataRecievedNotifier;        // use this thread to notify when data is port was received
        
        public event EventHandler<MultipleHandheldsFoundEventArgs> OnMultipleHandheldsFound;

        private bool HandheldReaderFound { get; set; }

        /// <summary>
        /// Constructor for class <see cref="Obrovan.HandheldApi.CommunicationPort.BluetoothCommunicationPort"/>.
        /// </summary>
        public BluetoothCommunicationPort()
        {
            StartDeviceDiscovery();
        }

        private void StartDeviceDiscovery()
        {
            BluetoothComponent component = new BluetoothComponent();
            component.DiscoverDevicesComplete += new EventHandler<DiscoverDevicesEventArgs>(HandleDiscoDevicesComplete);

            HandheldReaderFound = false;

            component.DiscoverDevicesAsync(10, true, true, true, false, null);
        }

        private void HandleDiscoDevicesComplete(object sender, DiscoverDevicesEventArgs e)
        {
            foreach (BluetoothDeviceInfo r in e.Devices)
            {
                if (r.DeviceName.IndexOf("!D Hand", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    handheldDevices.Add(r);
                }
            }

            if (handheldDevices.Count >= 1)
            {
                SelectHandheldDevice();
                HandheldReaderFound = true;
            }
        }

        private void SelectHandheldDevice()
        {
            selectedHandheldIndex = 0;

            if (handheldDevices.Count > 1 && OnMultipleHandheldsFound != null)
            {
                MultipleHandheldsFoundEventArgs args = new MultipleHandheldsFoundEventArgs();
                args.Readers.RearedNames = new List<string>(handheldDevices.Count);
                
                foreach (BluetoothDeviceInfo device in handheldDevices)
                {
                    args.Readers.RearedNames.Add(device.DeviceName);
                }

                OnMultipleHandheldsFound(this, args);
                selectedHandheldIndex = args.Readers.selectedReaderIndex;
                 
            }
        }

        /// <summary>
        /// Interface function for initializing bluetooth connection.
        /// </summary>
        /// <returns>True if communications with Socket is successful, 
        /// otherwise False</returns>
        public bool Connect()
        {
            if(!HandheldReaderFound)
            {
                return false;
            }

            try
            {
                // 0000: PIN to always get through the PIN request
                BluetoothSecurity.PairRequest(handheldDevices[selectedHandheldIndex].DeviceAddress, "0000");

                // Works in the same way as IPEndPoint, but is initialized
                // with a BluetoothAddress instead of an IPaddress.
                // BluetoothService.SerialPort = 00001101-0000-1000-8000-00805F9B34FB
                ep = new BluetoothEndPoint(
                    handheldDevices[selectedHandheldIndex].DeviceAddress, 
                    BluetoothService.SerialPort); 

                // Create the client, closing the one of an earlier attempt
                if (btClient != null)
                {
                    btClient.Close();
                }
                btClient = new BluetoothClient();

                // Connect to endpoint/BluetoothReader
                btClient.Connect(ep);

                // Obtain a stream
                deviceStream = btClient.GetStream();

                return btClient.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Interface function for closing bluetooth connection.
        /// </summary>
        /// <returns>True if communications with Socket is successful,
        /// otherwise False</returns>
        public bool Disconnect()
        {
            if (btClient != null)
            {
                btClient.Close();
                btClient.Dispose();
            }

            // Unpair
            if (handheldDevices.Count > 0)
            {
                BluetoothSecurity.RemoveDevice(handheldDevices[selectedHandheldIndex].DeviceAddress);
            }   

            return true;
        }

        /// <summary>
        /// Interface function for checking if connection is open.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (btClient == null)
                {
                    return false;
                }
                else
                {
                    return btClient.Connected;
                }
            }
        }

        /// <summary>
        /// Interface function for writing to bluetooth port.
        /// </summary>
        /// <param name="buffer">Buffer to send to bluetooth communication port.</param>
        /// <param name="offset">Location in buffer to start sending from. This is
        /// also where data should be copied to.</param>
        /// <param name="length">Number of bytes to send from buffer.</param>
        /// <returns>Number of bytes successfully sent.</returns>
        public int WriteData(byte[] buffer, int offset, int length)
        {
            // Write data to the server.
            try
            {
                deviceStream.Write(buffer, offset, length);
            }
            catch (Exception)
            {
                return 0;
            }
            return length;
        }

        /// <summary>
        /// Interface function for reading from bluetooth port.
        /// </summary>
        /// <param name="buffer">Buffer to receive data from bluetooth connection.</param>
        /// <param name="offset">Location in buffer where received data should be copied to.</param>
        /// <param name="length">Maximum number of bytes to read.</param>
        /// <returns>Number of bytes successfully read.</returns>
        public int ReadData(byte[] buffer, int offset, int length)
        {
            try
            {
                int bytechecker = deviceStream.Read(buffer, offset, length);

                // Notify that data was received
                // We can read 0 bytes here as well (the connection is closed), in while the
                // event is not thrown, but it's important to detect closed connection
                dataRecievedNotifier = new Thread(new ThreadStart(DataRecieved));
                dataRecievedNotifier.Start();

                return bytechecker;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void DataRecieved()
        {
            // This will raise the event from this object, in which all the subscribers
            // of this event will get notified that data is available for read
            if (OnDataReceived != null)
            {
                OnDataReceived(null, EventArgs.Empty);
            }
        }

        // This event is launched when your handheld reader has fetched
        // data from the bluetooth port.
        public event EventHandler OnDataReceived;

        /// <summary>
        /// This function closes the bluetooth socket and the functions that is 
        /// pending for termination.
        /// </summary>
        public void Dispose()
        {
            if (btClient != null)
            {
                btClient.Close();
                btClient.Dispose();
            }

            // Wait 1s for thread to finish.
            if (dataRecievedNotifier != null)
            {
                dataRecievedNotifier.Join(1000);
            }

            // Unpair
            if (handheldDevices.Count > 0)
            {
                try
                {
                    BluetoothSecurity.RemoveDevice(handheldDevices[selectedHandheldIndex].DeviceAddress);
                }
                catch { }
            }
        }
    }
}
