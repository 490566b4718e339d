using System;
using System.Collections.Generic;
using System.Text;

namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// Performs conversions to and from various required forms in TDT translation.
  /// </summary>
  public class EpcConvert
  {
    /// <summary>
    /// Converts the specified 'binary' to HEX.
    /// </summary>
    /// <param name="binary">
    /// Any string of binary digits; it is padded on the left to a length
    /// which is a multiple of 4.</param>
    /// <returns>
    /// Returns a string with upper case HEX characters.
    /// </returns>
    public static string ConvertToHexStringFromBinaryString(string binary)
    {
      int lengthBinary = binary.Length;
      int rest = lengthBinary % 4;
      int additionalZero = 0;
      if (rest > 0)
      {
        additionalZero = 4 - rest;
      }
      string addedBinary = binary.PadLeft(lengthBinary + additionalZero, '0');
      int lengthAddedBinary = addedBinary.Length / 4;
      StringBuilder hex = new StringBuilder();
      for (int i = 0; i < lengthAddedBinary; i++)
      {
        if (addedBinary.StartsWith("0000"))
          hex.Append("0");

        if (addedBinary.StartsWith("0001"))
          hex.Append("1");

        if (addedBinary.StartsWith("0010"))
          hex.Append("2");

        if (addedBinary.StartsWith("0011"))
          hex.Append("3");

        if (addedBinary.StartsWith("0100"))
          hex.Append("4");

        if (addedBinary.StartsWith("0101"))
          hex.Append("5");

        if (addedBinary.StartsWith("0110"))
          hex.Append("6");

        if (addedBinary.StartsWith("0111"))
          hex.Append("7");

        if (addedBinary.StartsWith("1000"))
          hex.Append("8");

        if (addedBinary.StartsWith("1001"))
          hex.Append("9");

        if (addedBinary.StartsWith("1010"))
          hex.Append("A");

        if (addedBinary.StartsWith("1011"))
          hex.Append("B");

        if (addedBinary.StartsWith("1100"))
          hex.Append("C");

        if (addedBinary.StartsWith("1101"))
          hex.Append("D");

        if (addedBinary.StartsWith("1110"))
          hex.Append("E");

        if (addedBinary.StartsWith("1111"))
          hex.Append("F");

        addedBinary = addedBinary.Remove(0, 4);
      }

      return hex.ToString();
    }

    /// <summary>
    /// Converts the specified 'hex' to BinaryString.
    /// </summary>
    /// <param name="hex">Any string which satisfies the pattern ^[0-9A-F]*$
    /// </param>
    /// <returns>
    /// Returns a string with binary form characters.
    /// The length of the string equals the length of the input string * 4.
    /// </returns>
    public static string ConvertToBinaryStringFromHexString(string hex)
    {
      StringBuilder sb = new StringBuilder();
      int length = hex.Length;
      for (int i = 0; i < length; i++)
      {
        if (hex.StartsWith("0"))
          sb.Append("0000");

        if (hex.StartsWith("1"))
          sb.Append("0001");

        if (hex.StartsWith("2"))
          sb.Append("0010");

        if (hex.StartsWith("3"))
          sb.Append("0011");

        if (hex.StartsWith("4"))
          sb.Append("0100");

        if (hex.StartsWith("5"))
          sb.Append("0101");

        if (hex.StartsWith("6"))
          sb.Append("0110");

        if (hex.StartsWith("7"))
          sb.Append("0111");

        if (hex.StartsWith("8"))
          sb.Append("1000");

        if (hex.StartsWith("9"))
          sb.Append("1001");

        if (hex.StartsWith("A"))
          sb.Append("1010");

        if (hex.StartsWith("B"))
          sb.Append("1011");

        if (hex.StartsWith("C"))
          sb.Append("1100");

        if (hex.StartsWith("D"))
          sb.Append("1101");

        if (hex.StartsWith("E"))
          sb.Append("1110");

        if (hex.StartsWith("F"))
          sb.Append("1111");

        hex = hex.Remove(0, 1);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Converts raw 'byte array' to 'bit array' represented as string.
    /// </summary>
    /// <param name="data">Any byte array.</param>
    /// <returns>Any string representing binary form of input.</returns>
    public static string ConvertToBinaryStringFromData(byte[] data)
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < data.Length; i++)
      {
        for (int j = 128; j > 0; j >>= 1)
        {
          sb.Append(((data[i] & j) == j) ? "1" : "0");
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Converts raw 'string represented in hex' to 'byte based array'.
    /// </summary>
    /// <param name="hex">Any string with a pattern ^[0-9A-Fa-f]*$
    /// </param>
    /// <returns>Any byte array.</returns>
    public static byte[] ConvertToDataFromHexString(string hex)
    {
      List<byte> data = new List<byte>();
      if ((hex.Length % 2) == 1)
      {
        hex = "0" + hex;
      }
      for (int i = 0; i < hex.Length; i += 2)
      {
        data.Add(Convert.ToByte(hex.Substring(i, 2), 16));
      }
      return (data.ToArray());
    }

    /// <summary>
    /// Converts raw 'byte array' to 'hex string'.
    /// </summary>
    /// <param name="data">Any byte array.</param>
    /// <returns>Any string which's pattern is ^[0-9A-F]*$
    /// </returns>
    public static string ConvertToHexStringFromData(byte[] data)
    {
      StringBuilder sb = new StringBuilder();
      foreach (byte b in data)
      {
        sb.Append(string.Format("{0:X2}", b));
      }
      return sb.ToString();
    }
  }
}
