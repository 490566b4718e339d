namespace Obrovan.HandheldApi
{
    /// <summary>
    /// The EPC target.
    /// </summary>
    public enum RfidEpcTarget
    {
        TargetA = 0x00,
        TargetB
    }
}
