using System;

namespace GCSi.protocols
{
    /// <summary>
    /// A connected client: the id the server gave it and the name it shows.
    /// </summary>
    public class ClientIdentifier
    {
        public String rID { get; set; }
        public String Name { get; set; }
    }
}
