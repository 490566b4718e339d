using System.Xml.Serialization;

namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// The root of a TDT definition file: the schemes it defines.
  /// </summary>
  [XmlRoot("epcTagDataTranslation")]
  public class EpcTagDataTranslation
  {
    [XmlElement("scheme")]
    public Scheme[] scheme;
  }

  /// <summary>
  /// A coding scheme (such as SGTIN-96) and its levels.
  /// </summary>
  public class Scheme
  {
    [XmlElement("level")]
    public Level[] level;

    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string tagLength;
  }

  /// <summary>
  /// One representation of a scheme (binary, tag URI, pure identity URI, legacy).
  /// </summary>
  public class Level
  {
    [XmlElement("option")]
    public Option[] option;

    [XmlElement("rule")]
    public Rule[] rule;

    [XmlAttribute]
    public LevelTypeList type;

    [XmlAttribute]
    public string prefixMatch;
  }

  /// <summary>
  /// A variant of a level, chosen by its key (the company prefix length) and its pattern.
  /// </summary>
  public class Option
  {
    [XmlElement("field")]
    public Field[] field;

    [XmlAttribute]
    public string optionKey;

    [XmlAttribute]
    public string pattern;

    [XmlAttribute]
    public string grammar;
  }

  /// <summary>
  /// A field matched by a group of the option's pattern.
  /// </summary>
  public class Field
  {
    [XmlAttribute]
    public string seq;

    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string decimalMinimum;

    [XmlAttribute]
    public string decimalMaximum;

    [XmlAttribute]
    public string characterSet;

    [XmlAttribute]
    public string length;

    [XmlAttribute]
    public string bitLength;

    [XmlAttribute]
    public string padChar;

    [XmlAttribute]
    public PadDirectionList padDir;

    [XmlIgnore]
    public bool padDirSpecified;

    [XmlAttribute]
    public PadDirectionList bitPadDir;

    [XmlIgnore]
    public bool bitPadDirSpecified;

    [XmlAttribute]
    public CompactionMethodList compaction;

    [XmlIgnore]
    public bool compactionSpecified;
  }

  /// <summary>
  /// A function that derives a field when a level is read (EXTRACT) or written (FORMAT).
  /// </summary>
  public class Rule
  {
    [XmlAttribute]
    public ModeList type;

    [XmlAttribute]
    public string seq;

    [XmlAttribute]
    public string newFieldName;

    [XmlAttribute]
    public string function;
  }

  public enum LevelTypeList
  {
    BINARY,
    TAG_ENCODING,
    PURE_IDENTITY,
    LEGACY
  }

  public enum ModeList
  {
    EXTRACT,
    FORMAT
  }

  public enum PadDirectionList
  {
    LEFT,
    RIGHT
  }

  public enum CompactionMethodList
  {
    [XmlEnum("5-bit")]
    Item5bit,
    [XmlEnum("6-bit")]
    Item6bit,
    [XmlEnum("7-bit")]
    Item7bit,
    [XmlEnum("8-bit")]
    Item8bit
  }

  /// <summary>
  /// The table of 64-bit company prefix indices.
  /// </summary>
  [XmlRoot("GEPC64Table")]
  public class GEPC64Table
  {
    [XmlElement("entry")]
    public GEPC64TableEntry[] entry;
  }

  /// <summary>
  /// One index and the company prefix it stands for.
  /// </summary>
  public class GEPC64TableEntry
  {
    [XmlAttribute]
    public string index;

    [XmlAttribute]
    public string companyPrefix;
  }
}
