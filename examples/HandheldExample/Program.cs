// Connects to a handheld, prints its information, battery and supported regions, then reads one tag's
// detailed information. Usage: HandheldExample <serial port, e.g. /dev/rfcomm0> | HandheldExample bluetooth
using System;
using System.IO.Ports;
using System.Threading;
using Obrovan.HandheldApi;
using Obrovan.HandheldApi.CommunicationPort;
using Obrovan.HandheldApi.CommunicationQueue;

namespace HandheldExample
{
    /// <summary>
    /// Connects to a handheld over Bluetooth or a named serial port, asks it for its details,
    /// battery level and supported regions, then reads one tag, and returns 0, or 1 if no
    /// connection is signalled within 15 seconds. Answers arrive through facade event handlers that
    /// set ManualResetEvents and store the battery percentage. Main waits on these events with
    /// timeouts, so the requests run one after another. Device details are the one exception:
    /// HandheldGetInformation returns them directly.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var connected = new ManualResetEvent(false);
            var battery = new ManualResetEvent(false);
            // Stays -1 if no battery answer comes within the 5-second wait, because that wait's
            // result is not checked and the value is printed anyway.
            int percentage = -1;
            var regions = new ManualResetEvent(false);
            var tag = new ManualResetEvent(false);
            // With no argument, Bluetooth is used; any other argument is taken as a serial port
            // name, opened at 115200 baud, no parity, 8 data bits and one stop bit.
            string name = args.Length > 0 ? args[0] : "bluetooth";
            // The three using blocks dispose the facade, session and port in reverse order when
            // Main leaves, including on the early return.
            using (ICommunicationPort port = name == "bluetooth" ? (ICommunicationPort)new BluetoothCommunicationPort()
                : new SerialCommunicationPort(name, 115200, Parity.None, 8, StopBits.One))
            using (var session = new Session(port, true))
            using (var facade = new PresentationFacade(session))
            {
                // The handlers are attached before the first wait, so the connect signal and later
                // answers have somewhere to land.
                facade.OnConnect += (s, e) => connected.Set();
                facade.OnReceiveBatteryPercentage += (s, e) => { percentage = e.Percentage; battery.Set(); };
                facade.OnReceiveSupportedRegions += (s, e) => { Console.WriteLine("Supported regions mask: 0x{0:X2}", e.RegionFlags); regions.Set(); };
                facade.OnReadDetailedTagInformation += (s, e) =>
                {
                    Console.WriteLine("Tag: manufacturer {0}, model number 0x{1:X3}, XTID {2}", e.TagMdid, e.TagModelNumber, e.TagXtid);
                    tag.Set();
                };
                if (!connected.WaitOne(15000))
                {
                    Console.WriteLine("No handheld answers on the port.");
                    return 1;
                }
                Thread.Sleep(500); // the device details are asked for on connecting
                DeviceInfo info = facade.HandheldGetInformation();
                Console.WriteLine("Device: production code {0}, serial {1}, model {2}, firmware {3}, hardware {4}",
                    info.ObrovanProductionCode, info.SerialNumber, info.ModelNumber, info.FirmwareVersion, info.HardwareVersion);
                // Clears any earlier signal, so only a battery event raised from here on can end
                // the wait below.
                battery.Reset();
                facade.HandheldGetBatteryPercentage();
                battery.WaitOne(5000);
                Console.WriteLine("Battery: {0}%", percentage);
                // Asked through the session rather than the facade; the facade's
                // OnReceiveSupportedRegions handler prints the mask and sets regions.
                session.RfidGetSupportedRegions();
                regions.WaitOne(5000);
                // The read is requested first and the simulated button push follows; the tag
                // handler prints the tag details and sets tag.
                facade.RfidReadTag();
                facade.SimulateButtonPush();
                if (!tag.WaitOne(5000))
                    Console.WriteLine("No tag read.");
                facade.HandheldDisconnect();
                // Gives the disconnect half a second before the using blocks dispose the facade,
                // session and port.
                Thread.Sleep(500);
            }
            return 0;
        }
    }
}
