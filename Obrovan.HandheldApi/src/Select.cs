using System;
using System.Text;
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    /// <summary>Select fields</summary>
    public class Select
    {
        #region Private Fields

        /// <summary>
        /// Describes a select filter: which memory bank, which bit range, the data to match, and
        /// whether to invert the match.
        /// </summary>
        private RfidEpcMemoryBank _MemoryBank;
        private uint _AddressInBits;
        private uint _DataLengthInBits;
        private byte[] _Data;
        private bool _Invert;

        #endregion

        #region Public Properties

        /// <summary>memory bank on which the select template applies</summary>
        public RfidEpcMemoryBank MemoryBank
        {
            get { return _MemoryBank; }
            set { _MemoryBank = value; }
        }

        /// <summary>address in bits on which the select template applies</summary>
        public UInt32 AddressInBits
        {
            get { return _AddressInBits; }
            set { _AddressInBits = value; }
        }

        /// <summary>length of the data in bits on which the select template applies</summary>
        public UInt32 DataLengthInBits
        {
            get { return _DataLengthInBits; }
            set { _DataLengthInBits = value; }
        }

        /// <summary>data on which the select template applies</summary>
        public byte[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>true to invert the select template, false for normal usage</summary>
        public bool Invert
        {
            get { return _Invert; }
            set { _Invert = value; }
        }

        #endregion

        #region Constructors

        /// <summary>create default select</summary>
        /// <param name="epc">epc to apply select on</param>
        public Select(EpcCode epc)
        {
            MemoryBank = RfidEpcMemoryBank.Epc;
            // Starting at bit 32 skips the CRC and PC words at the start of the EPC bank, so the
            // filter matches the EPC itself.
            AddressInBits = 32;
            DataLengthInBits = epc.LengthInBits;
            Data = epc.BinaryData;
            Invert = false;
        }

        #endregion

        /// <summary>debug</summary>
        /// <returns>debug string</returns>
        public override string ToString()
        {
            // Only whole bytes are shown; for example, a length of 96 bits shows 12 bytes, and
            // leftover bits are cut off. The bytes are decoded as UTF-8 text rather than shown as
            // hex.
            return string.Format("Select on memoryBank: {0}, addressInBits: {1}, dataLengthInBits: {2}, data: {3}", MemoryBank.ToString(), AddressInBits, DataLengthInBits, Encoding.UTF8.GetString(Data, 0, (int)(DataLengthInBits / 8)));
        }
    }
}
