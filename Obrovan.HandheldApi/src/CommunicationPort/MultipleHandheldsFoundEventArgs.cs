using System;
using System.Collections.Generic;


namespace Obrovan.HandheldApi.CommunicationPort
{
    /// <summary>
    /// struct identifying discovered readers, if any and the reader with which we identify in the session (i.e. index)
    /// </summary>
    public struct DiscoveredReaders
    {
        /// <summary>
        /// The Reader Names of discovered readers, if any.
        /// </summary>
        public List<string> RearedNames {set; get;}
        /// <summary>
        /// the index of the selected reader.
        /// </summary>
        public int selectedReaderIndex;
    };
    
    public class MultipleHandheldsFoundEventArgs: EventArgs
    {
        public DiscoveredReaders Readers;
        
        /// <param name="readers">The discovered readers</param>
        public MultipleHandheldsFoundEventArgs(DiscoveredReaders readers)
        {
            Readers = readers;
        }
        
        public MultipleHandheldsFoundEventArgs()
        {
            Readers = new DiscoveredReaders();
        }

    }
}
