/*
 * Initializes the TDT engine once, then calls the static Translate on the SGTIN-96 tag URI with
 * its parameter string to get the binary form. That binary string is fed back to get the pure
 * identity and legacy forms. The hex string converted from the binary builds an EpcCode, whose own
 * hex, bit length and pure identity URI are printed.
 */
using System;
using Obrovan.EPC.TDT;

// Translates an EPC between the levels of its TDT definition: tag URI, binary (and hex), pure identity URI, legacy.
class Program
{
    static void Main()
    {
        string tagUri = "urn:epc:tag:sgtin-96:3.0614141.812345.6789";
        string parameters = "taglength=96;filter=3;gs1companyprefixlength=7";

        new TDTEngine().Initialize();

        string binary = TDTEngine.Translate(tagUri, parameters, "BINARY");
        string hex = EpcConvert.ConvertToHexStringFromBinaryString(binary);
        Console.WriteLine("Tag URI:       " + tagUri);
        Console.WriteLine("Binary:        " + binary);
        Console.WriteLine("Hex:           " + hex);
        Console.WriteLine("Pure identity: " + TDTEngine.Translate(binary, parameters, "PURE_IDENTITY"));
        Console.WriteLine("Legacy:        " + TDTEngine.Translate(binary, parameters, "LEGACY"));

        EpcCode code = new EpcCode(hex);
        Console.WriteLine("EpcCode " + code.HexString + " (" + code.LengthInBits + " bits): " + code.PureIdentityURI);
    }
}
