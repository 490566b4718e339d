namespace Obrovan.HandheldApi
{
    /// <summary>
    /// Available world regions - with the exception of None and Undefined - are masks.
    /// They can be combining into higher regions.
    /// </summary>
    public enum RfidRegion
    {
        Undefined = 0x00,
        Europe = 0x01,
        NorthAmerica = 0x02,
        Korea = 0x04,
        China = 0x08
    }
}
