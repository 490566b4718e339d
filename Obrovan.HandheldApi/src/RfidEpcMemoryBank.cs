namespace Obrovan.HandheldApi
{
    /// <summary>
    /// Available memory banks on an RFID-tag.
    /// </summary>
    public enum RfidEpcMemoryBank
    {
        Reserved = 0x00,
        Epc = 0x01,
        Tid = 0x02,
        UserMemory = 0x03
    }
}
