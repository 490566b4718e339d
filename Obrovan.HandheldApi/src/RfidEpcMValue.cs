namespace Obrovan.HandheldApi
{
    /// <summary>
    /// The M-value.
    /// </summary>
    public enum RfidEpcMValue
    {
        Value0 = 0x00,
        Value2,
        Value4,
        Value8
    }
}
