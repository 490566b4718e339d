// Stand-in for the Bluetooth library that BluetoothCommunicationPort calls; these machines have no
// Bluetooth radio. Its radio is loopback TCP: the environment variable BLUETOOTH_DEVICES lists the
// devices in range as "name=host:port" separated by ';', e.g.
// BLUETOOTH_DEVICES="!D Hand 1=127.0.0.1:7001;!D Hand 2=127.0.0.1:7002". Unset: nothing is in range.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using InTheHand.Net.Sockets;

namespace InTheHand.Net
{
    /// <summary>The address of a device: here the host and TCP port it listens on.</summary>
    public sealed class BluetoothAddress
    {
        internal BluetoothAddress(string host, int port)
        {
            Host = host;
            Port = port;
        }

        internal string Host { get; private set; }

        internal int Port { get; private set; }

        public override string ToString()
        {
            return Host + ":" + Port;
        }
    }

    /// <summary>A device address and the service to connect to on it.</summary>
    public class BluetoothEndPoint
    {
        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            Address = address;
            Service = service;
        }

        public BluetoothAddress Address { get; private set; }

        public Guid Service { get; private set; }
    }
}

namespace InTheHand.Net.Bluetooth
{
    /// <summary>Well-known service classes.</summary>
    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }

    /// <summary>Pairing; a loopback device needs no PIN, so both calls succeed.</summary>
    public static class BluetoothSecurity
    {
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            return device != null;
        }

        public static bool RemoveDevice(BluetoothAddress device)
        {
            return device != null;
        }
    }

    /// <summary>The devices found by a discovery.</summary>
    public class DiscoverDevicesEventArgs : EventArgs
    {
        public DiscoverDevicesEventArgs(BluetoothDeviceInfo[] devices, object userState)
        {
            Devices = devices;
            UserState = userState;
        }

        public BluetoothDeviceInfo[] Devices { get; private set; }

        public object UserState { get; private set; }
    }

    /// <summary>Asynchronous discovery of the devices in range.</summary>
    public class BluetoothComponent
    {
        /// <summary>How long an inquiry takes, as a radio's does.</summary>
        private const int InquiryMilliseconds = 3000;

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete;

        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
        {
            Thread inquiry = new Thread(delegate()
            {
                Thread.Sleep(InquiryMilliseconds);
                List<BluetoothDeviceInfo> devices = new List<BluetoothDeviceInfo>();
                string setting = Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES") ?? "";
                foreach (string entry in setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = entry.LastIndexOf('=');
                    int colon = entry.LastIndexOf(':');
                    if (equals > 0 && colon > equals && devices.Count < maxDevices)
                    {
                        BluetoothAddress address = new BluetoothAddress(entry.Substring(equals + 1, colon - equals - 1), int.Parse(entry.Substring(colon + 1)));
                        devices.Add(new BluetoothDeviceInfo(address, entry.Substring(0, equals)));
                    }
                }
                EventHandler<DiscoverDevicesEventArgs> handler = DiscoverDevicesComplete;
                if (handler != null)
                {
                    handler(this, new DiscoverDevicesEventArgs(devices.ToArray(), state));
                }
            });
            inquiry.IsBackground = true;
            inquiry.Start();
        }
    }
}

namespace InTheHand.Net.Sockets
{
    /// <summary>A device found by discovery.</summary>
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address, string deviceName)
        {
            DeviceAddress = address;
            DeviceName = deviceName;
        }

        public BluetoothAddress DeviceAddress { get; private set; }

        public string DeviceName { get; private set; }
    }

    /// <summary>A serial-port link to a device: a TCP connection to its loopback port.</summary>
    public class BluetoothClient : IDisposable
    {
        private readonly TcpClient client = new TcpClient();

        public void Connect(BluetoothEndPoint remoteEP)
        {
            client.Connect(remoteEP.Address.Host, remoteEP.Address.Port);
        }

        public NetworkStream GetStream()
        {
            return client.GetStream();
        }

        public bool Connected
        {
            get { return client.Client != null && client.Connected; }
        }

        public void Close()
        {
            client.Close();
        }

        public void Dispose()
        {
            ((IDisposable)client).Dispose();
        }
    }
}
