/*
 * Wraps a tag's MDID, model number and XTID flag as event data: the constructor stores all three
 * once, and the getter-only properties return them unchanged.
 */
using System;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// ReadDetailedTagInformationEventArgs contains the tag information
    /// used by the reaction on the 0x2F command
    /// </summary>
    public class ReadDetailedTagInformationEventArgs : EventArgs
    {
        private RfidEpcMdid _tagMdid;
        private int _tagModelNumber;
        private bool _tagXtid;

        /// <summary>
        /// Values are stored as given, with no checks or conversion, so callers must pass
        /// already-decoded fields.
        /// </summary>
        public ReadDetailedTagInformationEventArgs(RfidEpcMdid tagMdid, int tagModelNumber, bool tagXtid)
        {
            _tagMdid = tagMdid;
            _tagModelNumber = tagModelNumber;
            _tagXtid = tagXtid;
        }

        public RfidEpcMdid TagMdid 
        {
            get { return _tagMdid; }
        }

        public int TagModelNumber 
        {
            get { return _tagModelNumber; }
        }

        public bool TagXtid
        {
            get { return _tagXtid; }
        }
    }
}
