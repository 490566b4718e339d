namespace Obrovan.HandheldApi
{
    /// <summary>
    /// The EPC session.
    /// </summary>
    public enum RfidEpcSession
    {
        Session0 = 0x00,
        Session1,
        Session2,
        Session3
    }
}
