using System;
using System.Xml.Serialization;
using GCSi.protocols.applications;

namespace GCSi.protocols
{
    /// <summary>
    /// The envelope of every message: what is asked (Request), which handler takes it
    /// (Destination), which resource it concerns (dID), who sent it (Source) and its payload.
    /// OkeyFinishIdentifier travels in Data but is not in the connection's XmlInclude list, so it
    /// is made known here.
    /// </summary>
    [XmlInclude(typeof(OkeyFinishIdentifier))]
    public class ObjectIdentifier
    {
        public String Request { get; set; }
        public String Destination { get; set; }
        public String dID { get; set; }
        public String Source { get; set; }
        public Object Data { get; set; }

        public ObjectIdentifier()
        {
        }

        public ObjectIdentifier(String request, Object data)
        {
            Request = request;
            Data = data;
        }

        public ObjectIdentifier(String request, String destination, String dID, Object data)
        {
            Request = request;
            Destination = destination;
            this.dID = dID;
            Data = data;
        }
    }
}
