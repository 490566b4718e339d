/*
 * Translates EPC identifiers between the levels of a tag data translation scheme, using
 * definitions deserialized from embedded XML resources. Initialize fills shared static state: a
 * flat candidate list with one entry per level of each scheme, plus forward and reverse
 * company-prefix index tables. It must run before any Translate call. Translate then picks the
 * single candidate whose prefix fits the identifier and chooses one option by regex and an
 * optional company prefix length. It splits the identifier into named fields in one name-to-value
 * dictionary, runs EXTRACT and then FORMAT rules over it, re-encodes fields for a binary output
 * level and fills the output grammar.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;

namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// Translates EPC tag URI and Raw Hex to TDT URI and other TDT levels based on embedded TDT Definition XML files.
  /// </summary>
  public class TDTEngine
  {
    /// <summary>
    /// Maps each XmlDefinitions value to its embedded resource name. Only LoadDataToDictionary
    /// fills it, so it stays null until Initialize(XmlDefinitions[]) runs.
    /// </summary>
    private static Dictionary<XmlDefinitions, string> data;
    /// <summary>
    /// Candidate list searched by GetPrefixMatch. Each Initialize replaces it and each loaded
    /// definition appends to it, so entries from several files coexist in one list.
    /// </summary>
    private static List<PrefixMatch> prefixes;
    /// <summary>
    /// Holds the last deserialized company prefix table; both table loaders overwrite it.
    /// </summary>
    private static GEPC64Table gEPC64Table;
    /// <summary>
    /// Company prefix to index, read by TABLELOOKUP when inColumn is gs1companyprefix.
    /// </summary>
    private static Dictionary<string, string> gs1cpi;
    /// <summary>
    /// Index to company prefix, the reverse of gs1cpi, read by TABLELOOKUP when inColumn is
    /// gs1companyprefixindex.
    /// </summary>
    private static Dictionary<string, string> gs1cpirev;

    static TDTEngine()
    {
      // Starting with an empty list means a Translate call before Initialize ends in
      // GetPrefixMatch with TDTSchemeNotFound rather than a null reference.
      prefixes = new List<PrefixMatch>();
    }

    /// <summary>
    /// Every field is static, so this shared instance carries no state of its own; Initialize
    /// called on it changes what every static Translate call sees.
    /// </summary>
    private static readonly TDTEngine Instance = new TDTEngine();

    /// <summary>
    /// Gets the unique instance for TDTEngine.
    /// </summary>
    /// <value>The unique instance.</value>
    public static TDTEngine UniqueInstance
    {
      // Always returns the same eagerly created object.
      get { return Instance; }
    }

    /// <summary>
    /// Loads the required files or resources for TDT translation.
    /// </summary>
    public void Initialize()
    {
      // Resetting first keeps a repeated Initialize from adding every prefix twice; with duplicate
      // equal prefixes GetPrefixMatch could never narrow to a single candidate.
      prefixes = new List<PrefixMatch>();
      // load TDT definitions
      List<string> resourceFileNames = new List<string>();
      // Scans all embedded resource names of this assembly rather than a fixed list.
      foreach (string resourceFileName in Assembly.GetExecutingAssembly().GetManifestResourceNames())
      {
        // Any resource under the Definitions namespace is treated as a TDT definition file, so
        // adding one to the assembly is enough for it to be loaded here.
        if (resourceFileName.StartsWith("Obrovan.EPC.TDT.Definitions."))
        {
          resourceFileNames.Add(resourceFileName);
        }
      }

      foreach (String file in resourceFileNames)
      {
        // Each stream is deserialized and its levels appended to prefixes in resource-name order.
        LoadEPCTagDataTranslation(Assembly.GetExecutingAssembly().GetManifestResourceStream(file));
      }

      // load other information
      LoadGEPC64Table(Assembly.GetExecutingAssembly().GetManifestResourceStream("Obrovan.EPC.TDT.OtherXML.ManagerTranslation.xml"));
      // The same table resource is opened afresh for each loader and parsed once per direction.
      // Both loaders use Dictionary.Add, so a repeated company prefix or index in the table throws
      // ArgumentException.
      LoadGEPC64TableInReverseOrder(Assembly.GetExecutingAssembly().GetManifestResourceStream("Obrovan.EPC.TDT.OtherXML.ManagerTranslation.xml"));
    }

    /// <summary>
    /// Loads the required files or resources for TDT translation.
    /// </summary>
    /// <param name="definitions">The definitions.</param>
    public void Initialize(XmlDefinitions[] definitions)
    {
      // map the definitions to their resource names
      LoadDataToDictionary();
      // Must run after LoadDataToDictionary and before the loads below, so only the requested
      // definitions become candidates.
      prefixes = new List<PrefixMatch>();

      // add the input definitions files to a list
      List<XmlDefinitions> resourceFileDefinitions = new List<XmlDefinitions>(definitions);
      // load TDT file definitions
      foreach (XmlDefinitions entry in definitions)
      {
        // The foreach walks the original array while the working list shrinks. The first
        // occurrence of an entry therefore loads its file, and later occurrences find it gone and
        // are skipped. Example: {SGTIN_96, SSCC_96, SGTIN_96} loads two files.
        if (resourceFileDefinitions.Contains(entry))
        {
          // An enum value absent from the map throws KeyNotFoundException at this lookup.
          LoadEPCTagDataTranslation(Assembly.GetExecutingAssembly().GetManifestResourceStream(data[entry]));

          // remove any duplicate definition (take only the first entry into account)
          while (resourceFileDefinitions.Contains(entry))
          {
            // Removes every copy of the entry, not just one, because List.Remove drops a single
            // occurrence per call.
            resourceFileDefinitions.Remove(entry);
          }
        }
      }

      // load other data to the dictionary
      LoadGEPC64Table(Assembly.GetExecutingAssembly().GetManifestResourceStream("Obrovan.EPC.TDT.OtherXML.ManagerTranslation.xml"));
      // Loads the same company prefix tables as the parameterless overload, whatever definitions
      // were requested.
      LoadGEPC64TableInReverseOrder(Assembly.GetExecutingAssembly().GetManifestResourceStream("Obrovan.EPC.TDT.OtherXML.ManagerTranslation.xml"));
    }

    /// <summary>
    /// Loads data to dictionary.
    /// </summary>
    private void LoadDataToDictionary()
    {
      // The map is rebuilt on every call, so a second Initialize does not hit Add on existing
      // keys.
      data = new Dictionary<XmlDefinitions, string>();
      data.Add(XmlDefinitions.GDTI_113, "Obrovan.EPC.TDT.Definitions.GDTI-113.xml");
      data.Add(XmlDefinitions.GDTI_96, "Obrovan.EPC.TDT.Definitions.GDTI-96.xml");
      data.Add(XmlDefinitions.GIAI_202, "Obrovan.EPC.TDT.Definitions.GIAI-202.xml");
      data.Add(XmlDefinitions.GIAI_64, "Obrovan.EPC.TDT.Definitions.GIAI-64.xml");
      data.Add(XmlDefinitions.GIAI_96, "Obrovan.EPC.TDT.Definitions.GIAI-96.xml");
      data.Add(XmlDefinitions.GID_96, "Obrovan.EPC.TDT.Definitions.GID-96.xml");
      data.Add(XmlDefinitions.GRAI_170, "Obrovan.EPC.TDT.Definitions.GRAI-170.xml");
      data.Add(XmlDefinitions.GRAI_64, "Obrovan.EPC.TDT.Definitions.GRAI-64.xml");
      data.Add(XmlDefinitions.GRAI_96, "Obrovan.EPC.TDT.Definitions.GRAI-96.xml");
      data.Add(XmlDefinitions.GSRN_96, "Obrovan.EPC.TDT.Definitions.GSRN-96.xml");
      data.Add(XmlDefinitions.SGLN_195, "Obrovan.EPC.TDT.Definitions.SGLN-195.xml");
      data.Add(XmlDefinitions.SGLN_64, "Obrovan.EPC.TDT.Definitions.SGLN-64.xml");
      data.Add(XmlDefinitions.SGLN_96, "Obrovan.EPC.TDT.Definitions.SGLN-96.xml");
      data.Add(XmlDefinitions.SGTIN_198, "Obrovan.EPC.TDT.Definitions.SGTIN-198.xml");
      data.Add(XmlDefinitions.SGTIN_64, "Obrovan.EPC.TDT.Definitions.SGTIN-64.xml");
      data.Add(XmlDefinitions.SGTIN_96, "Obrovan.EPC.TDT.Definitions.SGTIN-96.xml");
      data.Add(XmlDefinitions.SSCC_64, "Obrovan.EPC.TDT.Definitions.SSCC-64.xml");
      data.Add(XmlDefinitions.SSCC_96, "Obrovan.EPC.TDT.Definitions.SSCC-96.xml");
      data.Add(XmlDefinitions.USDOD_64, "Obrovan.EPC.TDT.Definitions.USDOD-64.xml");
      data.Add(XmlDefinitions.USDOD_96, "Obrovan.EPC.TDT.Definitions.USDOD-96.xml");
    }

    /// <summary>
    /// Loads a TDT definition and registers its prefixes.
    /// </summary>
    /// <param name="xmlFileStream">The XML file stream.</param>
    private static void LoadEPCTagDataTranslation(Stream xmlFileStream)
    {
      EpcTagDataTranslation result;
      // The reader is disposed once deserialization ends; the resulting object graph is all that
      // is kept.
      using (XmlReader reader = new XmlTextReader(xmlFileStream))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(EpcTagDataTranslation));
        // The XML root must deserialize into EpcTagDataTranslation, or XmlSerializer throws
        // InvalidOperationException.
        result = (EpcTagDataTranslation)serializer.Deserialize(reader);
      }
      // Registration happens only after a complete successful parse, so a malformed file adds no
      // partial candidates.
      InitFromTDT(result);
    }

    /// <summary>
    /// Initializes from TDT.
    /// </summary>
    /// <param name="epcTagDataTranslation">The epc tag data translation.</param>
    private static void InitFromTDT(EpcTagDataTranslation epcTagDataTranslation)
    {
      // Each scheme contributes all of its levels, and the levels share one scheme reference.
      foreach (Scheme scheme in epcTagDataTranslation.scheme)
      {
        foreach (Level level in scheme.level)
        {
          // Keeping the owning scheme on each candidate lets Translate reach sibling levels, such
          // as TAG_ENCODING and the requested output level, from whichever level matched.
          prefixes.Add(new PrefixMatch(level.prefixMatch, scheme, level));
        }
      }
    }

    /// <summary>
    /// Loads the 64-bit company prefix table, from company prefix to index.
    /// </summary>
    /// <param name="xmlFileStream">The XML file stream.</param>
    private static void LoadGEPC64Table(Stream xmlFileStream)
    {
      // Replaced on each load, so entries from an earlier Initialize never linger.
      gs1cpi = new Dictionary<string, string>();
      using (XmlReader reader = new XmlTextReader(xmlFileStream))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(GEPC64Table));
        gEPC64Table = (GEPC64Table)serializer.Deserialize(reader);
      }
      foreach (GEPC64TableEntry entry in gEPC64Table.entry)
      {
        // Keys are company prefixes and values are indexes, both kept as strings exactly as they
        // appear in the XML.
        gs1cpi.Add(entry.companyPrefix, entry.index);
      }
    }

    /// <summary>
    /// Loads the 64-bit company prefix table in reverse order, from index to company prefix.
    /// </summary>
    /// <param name="xmlFileStream">The XML file stream.</param>
    private static void LoadGEPC64TableInReverseOrder(Stream xmlFileStream)
    {
      // Replaced on each load, like the forward table.
      gs1cpirev = new Dictionary<string, string>();
      using (XmlReader reader = new XmlTextReader(xmlFileStream))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(GEPC64Table));
        gEPC64Table = (GEPC64Table)serializer.Deserialize(reader);
      }
      foreach (GEPC64TableEntry entry in gEPC64Table.entry)
      {
        // Swaps the columns of the forward table: the index becomes the key.
        gs1cpirev.Add(entry.index, entry.companyPrefix);
      }
    }

    /// <summary>
    /// Gets the prefix match.
    /// </summary>
    /// <param name="epc">The epc.</param>
    /// <param name="tagLength">Length of the tag.</param>
    /// <returns>Returns the prefix match based on EPC identification number and tag length.</returns>
    private static PrefixMatch GetPrefixMatch(string epc, int tagLength)
    {
      // buff holds the first characters of epc read so far.
      StringBuilder buff = new StringBuilder();
      List<PrefixMatch> temp = new List<PrefixMatch>();
      // Works on a copy so the shared candidate list is never narrowed.
      temp.AddRange(TDTEngine.prefixes);
      List<PrefixMatch> bucket;
      int index = 0;
      // Each round reads one more identifier character and keeps only candidates whose prefix
      // starts with it. The loop stops as soon as one or none is left. Example: with prefixes
      // "urn:epc:id:sgtin:" and "urn:epc:id:sscc:", both survive through "urn:epc:id:s", and only
      // the first survives "urn:epc:id:sg".
      while (temp.Count > 1)
      {
        // If several candidates still agree with the whole identifier, index runs past its end and
        // the string indexer throws IndexOutOfRangeException.
        buff.Append(epc[index++]);
        bucket = new List<PrefixMatch>();
        foreach (PrefixMatch prefixMatch in temp)
        {
          // A level without a prefix is never a candidate. Once buff grows longer than a prefix,
          // that prefix can no longer start with it and drops out.
          if (prefixMatch.Prefix != null && prefixMatch.Prefix.StartsWith(buff.ToString()))
          {
            if (tagLength > 0)
            {
              // A positive tagLength keeps only schemes whose declared tagLength parses to the
              // same number; the scheme value must be numeric or int.Parse throws.
              if (int.Parse(prefixMatch.SchemeData.tagLength) == tagLength)
              {
                bucket.Add(prefixMatch);
              }
            }
            else
            {
              bucket.Add(prefixMatch);
            }
          }
        }
        temp = bucket;
      }
      // A lone survivor is accepted even if the rest of its prefix was never compared with the
      // identifier. Zero survivors means nothing fits, or nothing was loaded.
      if (temp.Count == 1)
      {
        return temp[0];
      }
      else
      {
        throw new TDTTranslationException("TDTSchemeNotFound.");
      }
    }

    /// <summary>
    /// Gets the option.
    /// </summary>
    /// <param name="prefixMatch">The prefix match.</param>
    /// <param name="epcIdentifier">The epc identifier.</param>
    /// <param name="companyPrefixLength">Length of the company prefix.</param>
    /// <returns>Returns the option based on prefix matching and company prefix length.</returns>
    private static Option GetOption(PrefixMatch prefixMatch, string epcIdentifier, int companyPrefixLength)
    {
      Option option = new Option();
      int optionCounter = 0;
      // With several options, each one is tested by its pattern against the full identifier. A
      // sole option is taken without any regex test.
      if (prefixMatch.LevelData.option.Length > 1)
      {
        foreach (Option opt in prefixMatch.LevelData.option)
        {
          if (Regex.IsMatch(epcIdentifier, opt.pattern))
          {
            if (companyPrefixLength > 0)
            {
              // A positive companyPrefixLength also requires the option key to equal it, so
              // optionKey must be numeric here. Example: length 7 keeps only the option keyed "7"
              // among matching ones.
              if (companyPrefixLength == int.Parse(opt.optionKey))
              {
                option = opt;
                optionCounter++;
              }
            }
            else
            {
              option = opt;
              optionCounter++;
            }
          }
        }
      }
      else if (prefixMatch.LevelData.option.Length == 1)
      {
        optionCounter = 1;
        option = prefixMatch.LevelData.option[0];
      }
      // The options must leave exactly one winner; an empty option array also ends here.
      if (optionCounter == 0)
      {
        throw new TDTTranslationException("TDTOptionNotFound (no option key found).");
      }
      if (optionCounter > 1)
      {
        throw new TDTTranslationException("TDTOptionNotFound (multiple option keys found).");
      }
      return option;
    }

    /// <summary>
    /// Gets the intvalue.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="input">The input.</param>
    /// <returns>Integer output depending upon the data and input.</returns>
    private static int GetIntvalue(Dictionary<string, string> data, string input)
    {
      // Resolves a rule argument to a number in one of three ways: digits are parsed directly, a
      // field name uses that field's current value, and anything else gives -1. Example: "7" gives
      // 7, a field holding "7" gives 7, and an unknown name gives -1, which makes SUBSTR skip.
      int intvalue;
      if (Regex.IsMatch(input, @"^\d+$"))
      {
        intvalue = int.Parse(input);
      }
      else if (data.ContainsKey(input))
      {
        intvalue = int.Parse(data[input]);
      }
      else
      {
        intvalue = -1;
      }
      return intvalue;
    }

    /// <summary>
    /// Calculates the GS1 checksum.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns>GS1 checksum for the input string.</returns>
    private static string CalculateGS1Checksum(string input)
    {
      // Weights digits from the right as -3, -1, -3 and so on, and sums the products. Every digit
      // must be 0-9 or int.Parse throws.
      int output, thisPos;
      int checksumTotal = 0;
      int length = input.Length;
      for (int i = 0; i < length; i++)
      {
        if (i % 2 == 0)
        {
          thisPos = -3;
        }
        else
        {
          thisPos = -1;
        }
        int digit = int.Parse(input.Substring(length - 1 - i, 1));
        checksumTotal += thisPos * digit;
      }
      // C# remainder keeps the sign of a negative total, so adding 10 before the final modulo maps
      // it into 0-9. Example: "123" gives -9 - 2 - 3 = -14, and -14 % 10 = -4, so the result is
      // (10 - 4) % 10 = 6.
      output = (10 + (checksumTotal % 10)) % 10;
      return output.ToString();
    }

    /// <summary>
    /// Processes the rules.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="rule">The rule.</param>
    private static void ProcessRules(Dictionary<string, string> data, Rule rule)
    {
      string function = rule.function;
      int openBrackets = function.IndexOf("(");
      int closeBrackets = function.IndexOf(")");
      // Arguments are the text between the first "(" and the first ")", split on commas without
      // trimming. A space after a comma therefore becomes part of the name or literal.
      string inputParameters = function.Substring(openBrackets + 1, closeBrackets - openBrackets - 1);
      string[] parameters = inputParameters.Split(',');
      string function_only = function.Substring(0, openBrackets);
      string output = rule.newFieldName;
      // Every case writes its result into data, so later rules and the output grammar can read it
      // by name.
      switch (function_only)
      {
        case "TABLELOOKUP":
          {
            if (parameters.Length != 4)
            {
              throw new Exception("Number of parameters is incorrect for rule " + function_only + ".");
            }
            // parameters[0] is never read; the table name, the input column and the target field
            // come from the remaining three arguments.
            string lookupTable = parameters[1];
            string inColumn = parameters[2];
            string newValue = parameters[3];
            if (lookupTable == "tdt64bitcpi")
            {
              // The input column names both the data field to read and the lookup direction; the
              // result is stored under parameters[3], not under newFieldName. A value absent from
              // the table throws KeyNotFoundException.
              if (inColumn == "gs1companyprefix") { data[newValue] = gs1cpi[data[inColumn]]; }
              if (inColumn == "gs1companyprefixindex") { data[newValue] = gs1cpirev[data[inColumn]]; }
            }
            else
            {
              throw new NotImplementedException("Rule: " + function_only + " (table: " + lookupTable + ").");
            }
            break;
          }
        case "LENGTH":
          {
            if (parameters.Length != 1)
            {
              throw new Exception("Number of parameters is incorrect for rule " + function_only + ".");
            }
            string inValue = parameters[0];
            // Stores the character count as a decimal string. Example: "0614141" gives "7".
            data[output] = data[inValue].Length.ToString();
            break;
          }
        case "GS1CHECKSUM":
          {
            // Takes only the first argument, with no argument-count check.
            data[output] = CalculateGS1Checksum(data[parameters[0]]);
            break;
          }
        case "SUBSTR":
          {
            if (parameters.Length == 3)
            {
              string inString = parameters[0];
              int start = GetIntvalue(data, parameters[1]);
              int length = GetIntvalue(data, parameters[2]);
              // A -1 from GetIntvalue skips the assignment silently, leaving any earlier value
              // under output. Out-of-range positions throw ArgumentOutOfRangeException.
              if (start >= 0 && length >= 0)
              {
                data[output] = data[inString].Substring(start, length);
              }
            }
            else if (parameters.Length == 2)
            {
              string inString = parameters[0];
              int start = GetIntvalue(data, parameters[1]);
              if (start >= 0)
              {
                data[output] = data[inString].Substring(start);
              }
            }
            break;
          }
        case "CONCAT":
          {
            StringBuilder sb = new StringBuilder();
            foreach (string s in parameters)
            {
              // Each argument that names a field contributes that field's value, and anything else
              // is appended as literal text. Example: CONCAT(a,-,b) with a="12" and b="34" gives
              // "12-34".
              if (data.ContainsKey(s))
              {
                sb.Append(data[s]);
              }
              else
              {
                sb.Append(s);
              }
            }
            data[output] = sb.ToString();
            break;
          }
        // An unknown function name stops the whole translation.
        default: { throw new NotImplementedException("Rule: " + function_only + "."); }
      }
    }

    /// <summary>
    /// Pads the field.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="field">The field.</param>
    private static void PadField(Dictionary<string, string> data, Field field)
    {
      // Left untouched unless the field declares a pad character; Convert.ToChar throws unless
      // padChar is exactly one character.
      if (field.padChar == null) { return; }
      char padChar = Convert.ToChar(field.padChar);
      string name = field.name;
      string value = data[name];
      int length = 0;
      if (field.length != null)
      {
        // Without a declared length the target width is 0, and padding to 0 leaves the value
        // unchanged.
        length = int.Parse(field.length);
      }
      if (field.padDirSpecified)
      {
        if (field.padDir == PadDirectionList.RIGHT)
        {
          value = value.PadRight(length, padChar);
        }
        else
        {
          value = value.PadLeft(length, padChar);
        }
      }
      else
      {
        // Pads on the left when no direction is specified.
        value = value.PadLeft(length, padChar);
      }
      data[name] = value;
    }

    /// <summary>
    /// Pads the field binary.
    /// </summary>
    /// <param name="data">The data to be padded.</param>
    /// <param name="field">The field.</param>
    private static void PadFieldBinary(Dictionary<string, string> data, Field field)
    {
      string name = field.name;
      string value = data[name];
      // Leaves empty values and fields without a bit length unchanged; a non-empty value must be a
      // decimal that fits a long.
      if (field.bitLength != null && value != "")
      {
        int bitLength = int.Parse(field.bitLength);
        // Converts the decimal string to base 2 without leading zeros. Example: "5" becomes "101".
        value = Convert.ToString(long.Parse(value), 2);
        if (bitLength < value.Length)
        {
          throw new Exception("Required length (" + bitLength + ") is less than current length (" + value.Length + ").");
        }
        // Widens to exactly bitLength bits. Example: "101" with bitLength 8 becomes "00000101".
        value = value.PadLeft(bitLength, '0');
        data[name] = value;
      }
    }

    /// <summary>
    /// Builds the grammar.
    /// </summary>
    /// <param name="grammar">The grammar.</param>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    private static string BuildGrammar(string grammar, Dictionary<string, string> data)
    {
      StringBuilder result = new StringBuilder();
      // The grammar must not start or end with whitespace, since an empty token fails the
      // first-character test, and quoted literals cannot contain spaces.
      string[] parameters = Regex.Split(grammar, @"\s+");
      foreach (string tag in parameters)
      {
        // A token starting with a quote is a literal; its first and last characters are dropped.
        if (tag.Substring(0, 1) == "'")
        {
          result.Append(tag.Substring(1, tag.Length - 2));
        }
        else
        {
          // Any other token must name a field present in data, or a KeyNotFoundException is
          // thrown.
          result.Append(data[tag]);
        }
      }
      return result.ToString();
    }

    /// <summary>
    /// TDT Translation.
    /// </summary>
    /// <param name="epcIdentifier">The EPC Identifier.</param>
    /// <param name="parameterList">The Parameter List with reqd data.</param>
    /// <param name="outputFormat">The levels for output.</param>
    /// <returns></returns>
    public static string Translate(string epcIdentifier, string parameterList, string outputFormat)
    {
      Dictionary<String, String> data = new Dictionary<String, String>();
      // Expects "name=value;name=value"; pieces without exactly one "=" are ignored, and a
      // repeated name keeps its last value.
      string[] parameterPairs = parameterList.Split(';');
      foreach (string pair in parameterPairs)
      {
        string[] keyvalue = pair.Split('=');
        if (keyvalue.Length == 2)
        {
          data[keyvalue[0]] = keyvalue[1];
        }
      }
      LevelTypeList levelOutputType;
      // The output level name is matched case-insensitively; an unknown name throws
      // ArgumentException.
      levelOutputType = (LevelTypeList)Enum.Parse(typeof(LevelTypeList), outputFormat, true);
      return Translate(epcIdentifier, data, levelOutputType);
    }

    /// <summary>
    /// Translates the specified epc identifier.
    /// </summary>
    /// <param name="epcIdentifier">The epc identifier.</param>
    /// <param name="levelOutputType">Type of the level output.</param>
    /// <returns></returns>
    public static string Translate(string epcIdentifier, LevelTypeList levelOutputType)
    {
      // Uses a fresh, empty dictionary, so neither a tag length nor a company prefix length
      // narrows the search.
      return TDTEngine.Translate(epcIdentifier, new Dictionary<String, String>(), levelOutputType);
    }

    /// <summary>
    /// Translates the specified epc identifier.
    /// </summary>
    /// <param name="epcIdentifier">The epc identifier.</param>
    /// <param name="data">The data.</param>
    /// <param name="levelOutputType">Type of the level output.</param>
    /// <returns>Returns the output from TDT translation.</returns>
    public static string Translate(string epcIdentifier, Dictionary<String, String> data, LevelTypeList levelOutputType)
    {
      // data is both input and output: the caller's dictionary receives every decoded field and
      // rule result.
      int tagLength = 0;
      if (data.ContainsKey("taglength"))
      {
        // "taglength" and "gs1companyprefixlength" must be integers if present; 0 means no
        // constraint.
        tagLength = int.Parse(data["taglength"]);
      }
      int companyPrefixLength = 0;
      if (data.ContainsKey("gs1companyprefixlength"))
      {
        companyPrefixLength = int.Parse(data["gs1companyprefixlength"]);
      }
      PrefixMatch prefixMatch = TDTEngine.GetPrefixMatch(epcIdentifier, tagLength);
      Option option = TDTEngine.GetOption(prefixMatch, epcIdentifier, companyPrefixLength);
      string opt = option.optionKey;
      // The chosen option's pattern splits the identifier; its capture groups supply field values
      // by seq.
      Match match = Regex.Match(epcIdentifier, option.pattern);
      List<string> parameterList = new List<string>();
      foreach (Group group in match.Groups)
      {
        parameterList.Add(group.Value);
      }
      foreach (Field field in option.field)
      {
        int seq = int.Parse(field.seq);
        string name = field.name;
        // Group 0 is the whole match, so seq 1 refers to the first capture group.
        string value = parameterList[seq];
        if (field.compactionSpecified == false)
        {
          if (!string.IsNullOrEmpty(field.characterSet))
          {
            // The character set is anchored at both ends, so the whole value must fit it.
            string regex = "^" + field.characterSet + "$";
            if (Regex.IsMatch(value, regex) == false)
            {
              throw new TDTTranslationException("TDTUnmatchingCharacterSet (name: " + name + ", value: " + value + ").");
            }
          }
          // A binary input level carries bit strings, which are turned into decimal text here.
          if (prefixMatch.LevelData.type == LevelTypeList.BINARY)
          {
            if (field.bitPadDirSpecified)
            {
              if (field.bitPadDir == PadDirectionList.LEFT)
              {
                // Strips the bit padding, and an all-padding field becomes "0" so the conversion
                // below has a digit. Example: "00000101" with left padding gives "101", and then
                // 5.
                value = value.TrimStart('0');
              }
              else
              {
                value = value.TrimEnd('0');
              }
              if (value == "")
              {
                value = "0";
              }
            }
            // The stripped value must be at most 64 bits of 0s and 1s, or Convert.ToInt64 throws.
            Int64 intvalue = Convert.ToInt64(value, 2);
            data[name] = intvalue.ToString();
            Field refDef = new Field();
            // Finds the field with the same name in the TAG_ENCODING option that has the same key.
            // If none exists, refDef stays a blank Field with no pad character.
            foreach (Level level in prefixMatch.SchemeData.level)
            {
              if (level.type == LevelTypeList.TAG_ENCODING)
              {
                foreach (Option item in level.option)
                {
                  if (opt == item.optionKey)
                  {
                    foreach (Field refField in item.field)
                    {
                      if (refField.name == name)
                      {
                        refDef = refField;
                        break;
                      }
                    }
                  }
                }
              }
            }
            if (field.padChar != null)
            {
              if (refDef.padChar != null)
              {
                // A field may declare padding on the binary side or on the tag-encoding side, but
                // not on both.
                throw new Exception("Invalid TDT definition file.");
              }
              if (field.padDirSpecified)
              {
                if (field.padDir == PadDirectionList.LEFT)
                {
                  // Removes the binary-side pad character from the decimal text, from the declared
                  // end.
                  data[name] = data[name].TrimStart(field.padChar[0]);
                }
                else
                {
                  data[name] = data[name].TrimEnd(field.padChar[0]);
                }
              }
            }
            else if (refDef.padChar != null && refDef.padDirSpecified == true)
            {
              // When only the tag-encoding side pads, the decimal text is padded to that field's
              // length with its pad character.
              if (refDef.padDir == PadDirectionList.LEFT)
              {
                data[name] = data[name].PadLeft(int.Parse(refDef.length), refDef.padChar[0]);
              }
              else
              {
                data[name] = data[name].PadRight(int.Parse(refDef.length), refDef.padChar[0]);
              }
            }
          }
          else
          {
            // Non-binary levels already hold character values, so they are stored unchanged.
            data[name] = value;
          }
          try
          {
            // Range limits apply to the stored value. Any FormatException, whether from the value
            // or from a limit, skips the range check; the overflow exceptions raised inside still
            // propagate.
            if (!string.IsNullOrEmpty(field.decimalMinimum))
            {
              long decimalMinimum = Convert.ToInt64(field.decimalMinimum);
              if (long.Parse(data[name]) < decimalMinimum)
              {
                throw new Exception("TDTNumericOverflow. Value is lower than minimum (name: " + name + ", value: " + value + ", minimum: " + decimalMinimum.ToString() + ").");
              }
            }
            if (!string.IsNullOrEmpty(field.decimalMaximum))
            {
              long decimalMaximum = Convert.ToInt64(field.decimalMaximum);
              if (long.Parse(data[name]) > decimalMaximum)
              {
                throw new Exception("TDTNumericOverflow. Value is higher than maximum (name: " + name + ", value: " + value + ", maximum: " + decimalMaximum.ToString() + ").");
              }
            }
          }
          catch (FormatException) { }
        }
        else
        {
          // Compacted fields pack one character into divisor bits.
          int divisor = 1;
          switch (field.compaction)
          {
            case CompactionMethodList.Item5bit:
              {
                divisor = 5;
                break;
              }
            case CompactionMethodList.Item6bit:
              {
                divisor = 6;
                break;
              }
            case CompactionMethodList.Item7bit:
              {
                divisor = 7;
                break;
              }
            case CompactionMethodList.Item8bit:
              {
                divisor = 8;
                break;
              }
            default: { throw new Exception("Unsupported compaction method: " + field.compaction + "."); }
          }
          if (field.bitPadDirSpecified)
          {
            // With a bit pad direction, single bits are trimmed from that end until the length is
            // a multiple of divisor. Without it, the length must already be a multiple, or the
            // last Substring throws.
            while (value.Length % divisor != 0)
            {
              if (field.bitPadDir == PadDirectionList.LEFT)
              {
                value = value.Substring(1);
              }
              else
              {
                value = value.Substring(0, value.Length - 1);
              }
            }
          }
          StringBuilder sb = new StringBuilder();
          while (value.Length > 0)
          {
            // Reads one character code from the leading divisor bits.
            int intvalue = Convert.ToInt32(value.Substring(0, divisor), 2);
            value = value.Substring(divisor);
            // A zero code ends decoding; any bits after it are ignored.
            if (intvalue == 0) { break; }

            // Codes below 32 are shifted up by 64, so 5-bit and 6-bit codes land on uppercase
            // letters and punctuation. Example: 6-bit "000001" gives 1, then 65, which is 'A';
            // "110001" gives 49, which is '1'.
            if (intvalue < 32)
            {
              intvalue += 64;
            }
            else if (field.compaction == CompactionMethodList.Item5bit)
            {
              intvalue += 64;
            }

            // Maps the code to one ASCII character.
            sb.Append(Encoding.ASCII.GetString(new byte[] { (byte)intvalue }, 0, 1));
          }
          data[name] = sb.ToString();
        }
      }
      // EXTRACT rules run in their definition order. counter stays 0 in this loop, so each rule's
      // seq must parse to a positive number or the rule is rejected.
      int counter = 0;
      if (prefixMatch.LevelData.rule != null)
      {
        foreach (Rule rule in prefixMatch.LevelData.rule)
        {
          if (rule.type == ModeList.EXTRACT)
          {
            if (counter < int.Parse(rule.seq))
            {
              TDTEngine.ProcessRules(data, rule);
            }
            else
            {
              throw new Exception("TDTRuleOutOfOrder (rule: " + rule.ToString() + ").");
            }
          }
        }
      }
      Level outputUnderProcessing = null;
      // The last level of the requested type wins. If the scheme lacks that level,
      // outputUnderProcessing stays null and the next loop throws NullReferenceException.
      foreach (Level level in prefixMatch.SchemeData.level)
      {
        if (level.type == levelOutputType)
        {
          outputUnderProcessing = level;
        }
      }
      Option outputOption = null;
      // Picks the output option with the same key as the input option. If none matches,
      // outputOption stays null and later access to it fails.
      foreach (Option correctOption in outputUnderProcessing.option)
      {
        if (correctOption.optionKey == opt)
        {
          outputOption = correctOption;
        }
      }
      // FORMAT rules come from the output level and see everything the field decoding and EXTRACT
      // rules stored.
      counter = 0;
      if (outputUnderProcessing.rule != null)
      {
        foreach (Rule rule in outputUnderProcessing.rule)
        {
          if (rule.type == ModeList.FORMAT)
          {
            if (counter < int.Parse(rule.seq))
            {
              TDTEngine.ProcessRules(data, rule);
            }
            else
            {
              throw new Exception("TDTRuleOutOfOrder (rule: " + rule.ToString() + ").");
            }
          }
        }
      }
      // Only a binary output level needs re-encoding; other levels fill the grammar straight from
      // the decimal or character values.
      if (outputUnderProcessing.type == LevelTypeList.BINARY)
      {
        foreach (Field field in outputOption.field)
        {

          string name = field.name;
          // Same TAG_ENCODING field lookup as on input, here used to undo or apply padding before
          // conversion to bits.
          Field refDef = new Field();
          foreach (Level level in prefixMatch.SchemeData.level)
          {
            if (level.type == LevelTypeList.TAG_ENCODING)
            {
              foreach (Option item in level.option)
              {
                if (opt == item.optionKey)
                {
                  foreach (Field refField in item.field)
                  {
                    if (refField.name == field.name)
                    {
                      refDef = refField;
                      break;
                    }
                  }
                }
              }
            }
          }
          // The same padding rule holds on output: only one of the two sides may declare a pad
          // character.
          if (refDef.padChar != null)
          {
            if (field.padChar != null)
            {
              throw new Exception("Invalid TDT definition file.");
            }
            if (refDef.padDirSpecified)
            {
              if (refDef.padDir == PadDirectionList.LEFT)
              {
                // Left trimming happens only when every character of the value is 1-9 or a letter;
                // a value with any other character is kept as it is.
                if (Regex.IsMatch(data[name], @"[^1-9A-Za-z]") == false)
                {
                  data[name] = data[name].TrimStart(refDef.padChar[0]);
                }
              }
              else
              {
                data[name] = data[name].TrimEnd(refDef.padChar[0]);
              }
            }
          }
          else if (field.padChar != null && field.padDirSpecified == true)
          {
            if (field.padDir == PadDirectionList.LEFT)
            {
              // Pads to the binary-side field's declared length, which must be numeric.
              data[name] = data[name].PadLeft(int.Parse(field.length), field.padChar[0]);
            }
            else
            {
              data[name] = data[name].PadRight(int.Parse(field.length), field.padChar[0]);
            }
          }
          // Compacted fields are re-packed character by character; others are treated as decimal
          // numbers.
          if (field.compactionSpecified == true)
          {
            int charRange = 1;
            int divisor = 1;
            switch (field.compaction)
            {
              case CompactionMethodList.Item5bit:
                {
                  charRange = 32;
                  divisor = 5;
                  break;
                }
              case CompactionMethodList.Item6bit:
                {
                  charRange = 64;
                  divisor = 6;
                  break;
                }
              case CompactionMethodList.Item7bit:
                {
                  charRange = 128;
                  divisor = 7;
                  break;
                }
              case CompactionMethodList.Item8bit:
                {
                  charRange = 256;
                  divisor = 8;
                  break;
                }
              default: { throw new Exception("Unsupported compaction method: " + field.compaction + "."); }
            }
            StringBuilder sb = new StringBuilder();
            foreach (byte ch in Encoding.ASCII.GetBytes(data[name]))
            {
              // Takes each ASCII code modulo charRange and keeps its low divisor bits. Example:
              // 'A' (65) in 6 bits gives 1, which is "000001"; '1' (49) gives "110001"; 'A' in 5
              // bits gives "00001".
              string charValue = Convert.ToString((ch % charRange), 2).PadLeft(8, '0').Substring(8 - divisor, divisor);
              sb.Append(charValue);
            }
            data[name] = sb.ToString();
          }
          else
          {
            // The value must be a decimal that fits a long, or long.Parse throws.
            data[name] = Convert.ToString(long.Parse(data[name]), 2);
          }
          // Widens to the field's bitLength with zeros on the declared side. Example: "101" with
          // bitLength 8 and left padding becomes "00000101".
          if (field.bitPadDirSpecified)
          {
            if (field.bitPadDir == PadDirectionList.LEFT)
            {
              data[name] = data[name].PadLeft(int.Parse(field.bitLength), '0');
            }
            else
            {
              data[name] = data[name].PadRight(int.Parse(field.bitLength), '0');
            }
          }
        }
      }
      // Joins the literals and field values named by the output option's grammar into the result.
      return TDTEngine.BuildGrammar(outputOption.grammar, data);
    }
  }
}
