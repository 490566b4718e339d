using System;
using System.Text.RegularExpressions;

namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// An EPC as read from or written to a tag.
  /// </summary>
  public class EpcCode
  {
    private readonly byte[] binaryData;
    private readonly string hexString;

    /// <summary>
    /// Initializes a new instance of the <see cref="EpcCode"/> class from the EPC's bytes.
    /// </summary>
    /// <param name="data">The EPC bytes.</param>
    public EpcCode(byte[] data)
    {
      binaryData = (byte[])data.Clone();
      hexString = EpcConvert.ConvertToHexStringFromData(binaryData);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EpcCode"/> class from hex.
    /// </summary>
    /// <param name="hex">The EPC in hex.</param>
    /// <exception cref="TDTTranslationException">The text is not hex.</exception>
    public EpcCode(string hex)
    {
      if (hex == null || !Regex.IsMatch(hex, "^[0-9A-Fa-f]*$"))
      {
        throw new TDTTranslationException("Invalid hex EPC: " + hex + ".");
      }
      binaryData = EpcConvert.ConvertToDataFromHexString(hex);
      hexString = EpcConvert.ConvertToHexStringFromData(binaryData);
    }

    /// <summary>
    /// Gets the EPC bytes.
    /// </summary>
    public byte[] BinaryData
    {
      get { return binaryData; }
    }

    /// <summary>
    /// Gets the length of the EPC in bits.
    /// </summary>
    public uint LengthInBits
    {
      get { return (uint)binaryData.Length * 8; }
    }

    /// <summary>
    /// Gets the EPC as upper-case hex.
    /// </summary>
    public string HexString
    {
      get { return hexString; }
    }

    /// <summary>
    /// Gets the pure identity URI that the loaded TDT definitions give for this EPC.
    /// </summary>
    /// <exception cref="TDTTranslationException">No loaded definition translates the EPC.</exception>
    public string PureIdentityURI
    {
      get
      {
        try
        {
          return TDTEngine.Translate(EpcConvert.ConvertToBinaryStringFromData(binaryData), LevelTypeList.PURE_IDENTITY);
        }
        catch (TDTTranslationException)
        {
          throw;
        }
        catch (Exception e)
        {
          throw new TDTTranslationException("No definition translates " + HexString + ".", e);
        }
      }
    }

    public override bool Equals(object obj)
    {
      EpcCode other = obj as EpcCode;
      return other != null && hexString == other.hexString;
    }

    public override int GetHashCode()
    {
      return hexString.GetHashCode();
    }

    public override string ToString()
    {
      return HexString;
    }
  }
}
