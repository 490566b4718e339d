/*
 * Checks that an EpcCode built from a hex string and one built from the same bytes agree on
 * uppercase hex, equality, hash code and 96-bit length.
 */
using Obrovan.EPC.TDT;
using Xunit;

public class EpcCodeTests
{
    [Fact]
    public void BytesAndHexGiveTheSameCode()
    {
        EpcCode fromHex = new EpcCode("3074257bf7194e4000001a85");
        EpcCode fromBytes = new EpcCode(new byte[] { 0x30, 0x74, 0x25, 0x7B, 0xF7, 0x19, 0x4E, 0x40, 0x00, 0x00, 0x1A, 0x85 });
        Assert.Equal("3074257BF7194E4000001A85", fromHex.HexString);
        Assert.Equal(fromHex, fromBytes);
        Assert.Equal(fromHex.GetHashCode(), fromBytes.GetHashCode());
        Assert.Equal(96u, fromBytes.LengthInBits);
    }
}
