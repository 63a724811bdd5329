/*
 * Carries a single settable user-name string and nothing else.
 */
using System;

namespace GCSi.protocols
{
    public class LoginIdentifier
    {
        public String UserName { get; set; }
    }
}
