/*
 * Holds a device's identifying strings; the constructor sets four of them, and every property
 * stays publicly settable afterwards.
 */
namespace Obrovan.HandheldApi
{
    public class DeviceInfo
    {
        public DeviceInfo(string serialNumber, string modelNumber, 
                          string firmwareVersion, string hardwareVersion)
        {
            SerialNumber = serialNumber;
            ModelNumber = modelNumber;
            FirmwareVersion = firmwareVersion;
            HardwareVersion = hardwareVersion;
        }

        /// <summary>
        /// The constructor never sets this property, so it stays null until a caller assigns it.
        /// </summary>
        public string ObrovanProductionCode { get; set; }

        public string SerialNumber { get; set; }

        public string ModelNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string HardwareVersion { get; set; }
    }
}
