namespace Obrovan.HandheldApi
{
    /// <summary>
    /// Barcode symbologies that can be enabled or disabled on the handheld.
    /// </summary>
    public enum BarcodeType
    {
        All = 0,
        Ean8 = 1,
        Ean13 = 2,
        Upca = 3,
        Upce = 4,
        Ean128 = 5,
        Codabar = 6,
        Code11 = 7,
        Code39 = 8,
        Code93 = 9,
        EanBookland = 10,
        Discrete2Of5 = 11,
        Interleaved2Of5 = 12,
        Code128 = 13,
        Msi = 14,
        GS1Databar = 15,
        Unknown = 255
    }
}
