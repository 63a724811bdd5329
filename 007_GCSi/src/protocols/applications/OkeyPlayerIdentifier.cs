using System;

namespace GCSi.protocols.applications
{
    /// <summary>
    /// A seat: its side, the id of the client sitting there, its LState and its points.
    /// </summary>
    public struct OkeyPlayerIdentifier
    {
        public int Side { get; set; }
        public String ID { get; set; }
        public int State { get; set; }
        public int CPoints { get; set; }
    }
}
