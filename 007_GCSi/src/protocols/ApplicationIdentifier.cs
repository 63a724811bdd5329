using System;
using System.Xml.Serialization;
using GCSi.protocols.applications;

namespace GCSi.protocols
{
    /// <summary>
    /// One application (a table) on the server: its resource id, its type and its own data in sub.
    /// OkeyOptionsIdentifier travels in sub but is not in the connection's XmlInclude list, so it
    /// is made known here.
    /// </summary>
    [XmlInclude(typeof(OkeyOptionsIdentifier))]
    public class ApplicationIdentifier
    {
        public String rID { get; set; }
        public String Type { get; set; }
        public Object sub { get; set; }

        public override String ToString()
        {
            return rID + " " + Type;
        }
    }
}
