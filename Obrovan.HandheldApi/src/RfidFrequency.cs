namespace Obrovan.HandheldApi
{
    /// <summary>
    /// This enum contains a list of frequencies that are stored on the handheld
   /// </summary>
    public enum RfidFrequency
    {
        
        Europe865700 = 865700,
        Europe866300 = 866300,
        Europe866900 = 866900,
        Europe867500 = 867500
    }
}
