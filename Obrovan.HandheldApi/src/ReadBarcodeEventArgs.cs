using System;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// EventArgs for the ReadBarcodeEvent
    /// </summary>
    public class ReadBarcodeEventArgs : EventArgs
    {
        private string barcode;
        private BarcodeType barcodeType;

        /// <summary>
        /// Constructor for ReadBarcodeEventArgs
        /// </summary>
        /// <param name="barcode">The barcode that was read</param>
        /// <param name="barcodeType">The type of barcode represented in barcode</param>
        public ReadBarcodeEventArgs(string barcode, BarcodeType barcodeType)
        {
            this.barcode = barcode;
            this.barcodeType = barcodeType;
        }

        /// <summary>
        /// The Barcode as string
        /// </summary>
        public string Barcode
        {
            get { return barcode; }
        }

        /// <summary>
        /// The BarcodeType
        /// </summary>
        public BarcodeType BarcodeType
        {
            get { return barcodeType; }
        }
    }
}
