using System;
using System.Collections.Generic;

namespace GCSi.protocols
{
    /// <summary>
    /// A list of objects sent as one payload, such as the clients or the applications a server
    /// holds.
    /// </summary>
    public class GenericContainer
    {
        public List<Object> Data { get; set; }

        public GenericContainer()
        {
            Data = new List<Object>();
        }
    }
}
