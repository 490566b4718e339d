namespace Obrovan.HandheldApi
{
    /// <summary>password</summary>
    public class Password
    {
        /// <summary>
        /// The property stores the string exactly as assigned; it does not check that it is
        /// hexadecimal or has a set length.
        /// </summary>
        private string _HexString;

        /// <summary>value of the password in string hexadecimal format (example "FF01020304")</summary>
        public string HexString
        {
            get { return _HexString; }
            set { _HexString = value; }
        }
    }
}
