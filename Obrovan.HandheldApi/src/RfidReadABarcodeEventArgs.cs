using System;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// This class contains all the data belonging to the RFID-event if it has
    /// one or more of the following flags:
    /// EventFlag.ReadRegisterBarCodeBarString
    /// EventFlag.ReadRegisterBarCodeBinString
    /// EventFlag.ReadRegisterBarCodeTypeByte
    /// </summary>
    public class RfidReadABarcodeEventArgs : EventArgs
    {
        /// <summary>
        /// _barcode contains the received barcode. This may also be a binary string.
        /// </summary>
        private String _barcode;

        /// <summary>
        /// _barcodeType contains the barcodeType that is received.
        /// </summary>
        private BarcodeType _barcodeType;

        public String Barcode
        {
            get { return _barcode; }
            private set { _barcode = value; }
        }

        public BarcodeType BarcodeType
        {
            get { return _barcodeType; }
            private set { _barcodeType = value; }
        }

        /// <summary>
        /// Instantiates a RfidReadABarcodeEventArgs object and sets all read data.
        /// </summary>
        public RfidReadABarcodeEventArgs(String barcode, BarcodeType barcodeType)
        {
            this.Barcode     = barcode;
            this.BarcodeType = barcodeType;
        }
    }
} // end of namespace
