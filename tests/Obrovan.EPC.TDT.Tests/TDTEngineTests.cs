/*
 * Exercises the static TDTEngine.Translate between binary, tag-encoding, pure-identity and legacy
 * forms, and EpcCode.PureIdentityURI, after loading chosen definition sets through a fresh
 * TDTEngine. The loaded definitions outlive the engine instance that loaded them, and the next
 * Initialize replaces them. Each test therefore calls Load first, so it sees only the sets it
 * loaded. Binary results are bit strings, compared as hex through EpcConvert.
 */
using Obrovan.EPC.TDT;
using Xunit;

public class TDTEngineTests
{
    private const string SgtinTag = "urn:epc:tag:sgtin-96:3.0614141.812345.6789";
    private const string SgtinPure = "urn:epc:id:sgtin:0614141.812345.6789";

    // Each Initialize replaces the definitions that an earlier one loaded.
    private static void Load(params XmlDefinitions[] definitions)
    {
        // With no sets given, the parameterless Initialize is used.
        // InitializeLoadsEveryEmbeddedDefinition relies on it reaching definitions that the
        // two-set load lacks, such as GID.
        if (definitions.Length == 0)
        {
            new TDTEngine().Initialize();
        }
        else
        {
            new TDTEngine().Initialize(definitions);
        }
    }

    [Fact]
    public void AppDefinitionsTranslateTheReadEpc()
    {
        // Only these two sets are loaded: the test expects SGTIN and SSCC codes to translate and
        // the GIAI code at the end to throw.
        Load(XmlDefinitions.EPC_Tag_2, XmlDefinitions.EPC_Tag_ISO_3);
        // taglength=96 and filter=3 repeat what the sgtin-96 tag states, and
        // gs1companyprefixlength=7 matches the seven digits of 0614141.
        string bits = TDTEngine.Translate(SgtinTag, "taglength=96;filter=3;gs1companyprefixlength=7", "BINARY");
        Assert.Equal("3074257BF7194E4000001A85", EpcConvert.ConvertToHexStringFromBinaryString(bits));
        // Translating from the bit string needs no parameters here, as the expected results show.
        Assert.Equal(SgtinPure, TDTEngine.Translate(bits, "", "PURE_IDENTITY"));
        Assert.Equal("gtin=80614141123458;serial=6789", TDTEngine.Translate(bits, "", "LEGACY"));
        Assert.Equal(SgtinPure, new EpcCode("3074257BF7194E4000001A85").PureIdentityURI);
        Assert.Equal("urn:epc:id:sscc:0614141.1234567890", new EpcCode("3174257BF4499602D2000000").PureIdentityURI);
        // PureIdentityURI is a property, so the lambda reads it to set off the translation that
        // throws.
        Assert.Throws<TDTTranslationException>(() => new EpcCode("3474257BF40000000000162E").PureIdentityURI);
    }

    /// <summary>
    /// Each row pairs an input with text expected in the exception: a GID URN while neither loaded
    /// set covers GID, a prefix length of 8 against the seven-digit prefix, and a legacy string
    /// given without parameters.
    /// </summary>
    [Theory]
    [InlineData("urn:epc:id:gid:95100000.12345.400", "", "TDTSchemeNotFound")]
    [InlineData(SgtinTag, "gs1companyprefixlength=8", "no option key found")]
    [InlineData("gtin=80614141123458;serial=6789", "", "multiple option keys found")]
    public void UntranslatableInputThrows(string epc, string parameters, string message)
    {
        Load(XmlDefinitions.EPC_Tag_2, XmlDefinitions.EPC_Tag_ISO_3);
        TDTTranslationException e = Assert.Throws<TDTTranslationException>(() => TDTEngine.Translate(epc, parameters, "BINARY"));
        Assert.Contains(message, e.Message);
    }

    /// <summary>
    /// Each row gives a definition set, its tag URN, the expected binary as hex, the pure identity
    /// and the legacy form. Legacy is null for the GID and USDOD rows, which the test treats as
    /// having no legacy level.
    /// </summary>
    [Theory]
    [InlineData(XmlDefinitions.SGTIN_96, "urn:epc:tag:sgtin-96:3.0614141.812345.6789", "3074257BF7194E4000001A85", "urn:epc:id:sgtin:0614141.812345.6789", "gtin=80614141123458;serial=6789")]
    [InlineData(XmlDefinitions.SSCC_96, "urn:epc:tag:sscc-96:3.0614141.1234567890", "3174257BF4499602D2000000", "urn:epc:id:sscc:0614141.1234567890", "sscc=106141412345678908")]
    [InlineData(XmlDefinitions.SGLN_96, "urn:epc:tag:sgln-96:3.0614141.12345.400", "3274257BF460720000000190", "urn:epc:id:sgln:0614141.12345.400", "gln=0614141123452;extension=400")]
    [InlineData(XmlDefinitions.GRAI_96, "urn:epc:tag:grai-96:3.0614141.12345.400", "3374257BF40C0E4000000190", "urn:epc:id:grai:0614141.12345.400", "grai=00614141123452400")]
    [InlineData(XmlDefinitions.GIAI_96, "urn:epc:tag:giai-96:3.0614141.5678", "3474257BF40000000000162E", "urn:epc:id:giai:0614141.5678", "giai=06141415678")]
    [InlineData(XmlDefinitions.GID_96, "urn:epc:tag:gid-96:95100000.12345.400", "355AB1C60003039000000190", "urn:epc:id:gid:95100000.12345.400", null)]
    [InlineData(XmlDefinitions.GSRN_96, "urn:epc:tag:gsrn-96:3.0614141.1234567890", "2D74257BF4499602D2000000", "urn:epc:id:gsrn:0614141.1234567890", "gsrn=061414112345678902")]
    [InlineData(XmlDefinitions.GDTI_96, "urn:epc:tag:gdti-96:3.0614141.12345.400", "2C74257BF460720000000190", "urn:epc:id:gdti:0614141.12345.400", "gdti=0614141123452400")]
    [InlineData(XmlDefinitions.GDTI_113, "urn:epc:tag:gdti-113:3.0614141.12345.006847", "074E84AF7E8C0E4000000000F5CFF", "urn:epc:id:gdti:0614141.12345.006847", "gdti=0614141123452006847")]
    [InlineData(XmlDefinitions.SGTIN_198, "urn:epc:tag:sgtin-198:3.0614141.812345.32a/b", "0D9D095EFDC653966CB0AFC400000000000000000000000000", "urn:epc:id:sgtin:0614141.812345.32a/b", "gtin=80614141123458;serial=32a/b")]
    [InlineData(XmlDefinitions.SGLN_195, "urn:epc:tag:sgln-195:3.0614141.12345.32a/b", "1CBA12BDFA303966CB0AFC400000000000000000000000000", "urn:epc:id:sgln:0614141.12345.32a/b", "gln=0614141123452;extension=32a/b")]
    [InlineData(XmlDefinitions.GRAI_170, "urn:epc:tag:grai-170:3.0614141.12345.32a/b", "0DDD095EFD0303966CB0AFC40000000000000000000", "urn:epc:id:grai:0614141.12345.32a/b", "grai=0061414112345232a/b")]
    [InlineData(XmlDefinitions.GIAI_202, "urn:epc:tag:giai-202:3.0614141.12345ABC", "0E1D095EFD62C99B46B06143000000000000000000000000000", "urn:epc:id:giai:0614141.12345ABC", "giai=061414112345ABC")]
    [InlineData(XmlDefinitions.SGTIN_64, "urn:epc:tag:sgtin-64:3.0614141.812345.6789", "980038CA72001A85", "urn:epc:id:sgtin:0614141.812345.6789", "gtin=80614141123458;serial=6789")]
    [InlineData(XmlDefinitions.SSCC_64, "urn:epc:tag:sscc-64:3.0614141.1234567890", "08600080499602D2", "urn:epc:id:sscc:0614141.1234567890", "sscc=106141412345678908")]
    [InlineData(XmlDefinitions.SGLN_64, "urn:epc:tag:sgln-64:3.0614141.12345.400", "0A60008181C80190", "urn:epc:id:sgln:0614141.12345.400", "gln=0614141123452;extension=400")]
    [InlineData(XmlDefinitions.GRAI_64, "urn:epc:tag:grai-64:3.0614141.12345.400", "0B60008181C80190", "urn:epc:id:grai:0614141.12345.400", "grai=00614141123452400")]
    [InlineData(XmlDefinitions.GIAI_64, "urn:epc:tag:giai-64:3.0614141.5678", "0C6000800000162E", "urn:epc:id:giai:0614141.5678", "giai=06141415678")]
    [InlineData(XmlDefinitions.USDOD_96, "urn:epc:tag:usdod-96:3.2S194.12345", "2F3203253313934000003039", "urn:epc:id:usdod:2S194.12345", null)]
    [InlineData(XmlDefinitions.USDOD_64, "urn:epc:tag:usdod-64:1.2S194.12345", "CE724F1E74003039", "urn:epc:id:usdod:2S194.12345", null)]
    public void EachDefinitionTranslatesBetweenItsLevels(XmlDefinitions definition, string tag, string hex, string pure, string legacy)
    {
        // Only this row's set is loaded, so no other scheme can answer the translations below.
        Load(definition);
        // Parameters come from the tag URN: for urn:epc:tag:sgtin-96:3.0614141.812345.6789, field
        // 3 is sgtin-96, giving taglength=96, and field 4 starts with 3, giving filter=3.
        string parameters = "taglength=" + tag.Split(':')[3].Split('-')[1] + ";filter=" + tag.Split(':')[4].Split('.')[0];
        // The company prefix length is added only for rows with a legacy form, so the GID and
        // USDOD rows go without it.
        if (legacy != null)
        {
            parameters += ";gs1companyprefixlength=7";
        }
        string bits = TDTEngine.Translate(tag, parameters, "BINARY");
        Assert.Equal(hex, EpcConvert.ConvertToHexStringFromBinaryString(bits));
        Assert.Equal(pure, TDTEngine.Translate(tag, parameters, "PURE_IDENTITY"));
        // Each known level is checked both ways against the bit string, so encoding and decoding
        // must round-trip; a null legacy skips that level.
        foreach (string[] level in new[] { new[] { "TAG_ENCODING", tag }, new[] { "PURE_IDENTITY", pure }, new[] { "LEGACY", legacy } })
        {
            if (level[1] != null)
            {
                Assert.Equal(level[1], TDTEngine.Translate(bits, parameters, level[0]));
                Assert.Equal(bits, TDTEngine.Translate(level[1], parameters, "BINARY"));
            }
        }
    }

    [Fact]
    public void InitializeLoadsEveryEmbeddedDefinition()
    {
        Load();
        // This GID code, which fails with TDTSchemeNotFound under the two-set load, must now
        // translate.
        Assert.Equal("urn:epc:id:gid:95100000.12345.400", new EpcCode("355AB1C60003039000000190").PureIdentityURI);
        // The pure identity names no tag length, so taglength=64 selects the 64-bit encoding,
        // which is expected to match the SGTIN_64 row's hex.
        string bits = TDTEngine.Translate(SgtinPure, "taglength=64;filter=3", "BINARY");
        Assert.Equal("980038CA72001A85", EpcConvert.ConvertToHexStringFromBinaryString(bits));
    }
}
