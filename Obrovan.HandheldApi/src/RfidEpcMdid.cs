/*
 * Names manufacturer IDs whose values run consecutively from 0x001 to 0x013; zero has no member,
 * so default(RfidEpcMdid) matches no name.
 */
namespace Obrovan.HandheldApi
{
    /// <summary>
    /// Contains a predefined list of known company IDs.
    /// See: http://www.epcglobalinc.org/tags/mdidtable/
    /// </summary>
    public enum RfidEpcMdid
    {
        /// <summary>
        /// Casting an unlisted ID to this enum still succeeds, giving an unnamed value that
        /// ToString prints as a number.
        /// </summary>
        Impinj = 0x001,
        TexasInstruments = 0x002,
        AlienTechnology = 0x003,
        Intelleflex = 0x004,
        Atmel = 0x005,
        Nxp = 0x006,
        STMicroelectronics = 0x007,
        EPMicroelectronics = 0x008,
        Motorola = 0x009,
        SentechSndBhd = 0x00A,
        EMMicroelectronics = 0x00B,
        RenesasTechnology = 0x00C,
        Mstar = 0x00D,
        TycoInternational = 0x00E,
        QuanrayElectronics = 0x00F,
        Fujitsu = 0x010,
        Lsis = 0x011,
        CaenRfid = 0x012,
        Peg = 0x013
    }
}
