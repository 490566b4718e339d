namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// The embedded TDT definitions that <see cref="TDTEngine.Initialize(XmlDefinitions[])"/> can load.
  /// </summary>
  public enum XmlDefinitions
  {
    GDTI_113,
    GDTI_96,
    GIAI_202,
    GIAI_64,
    GIAI_96,
    GID_96,
    GRAI_170,
    GRAI_64,
    GRAI_96,
    GSRN_96,
    SGLN_195,
    SGLN_64,
    SGLN_96,
    SGTIN_198,
    SGTIN_64,
    SGTIN_96,
    SSCC_64,
    SSCC_96,
    USDOD_64,
    USDOD_96,

    /// <summary>The item definition (SGTIN-96).</summary>
    EPC_Tag_2 = SGTIN_96,

    /// <summary>The logistic unit definition (SSCC-96).</summary>
    EPC_Tag_ISO_3 = SSCC_96
  }
}
