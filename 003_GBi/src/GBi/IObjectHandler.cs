/*
 * Declares handling of object identifiers and reporting of handler information.
 */
using GCSi.protocols;

namespace GBi
{
    interface IObjectHandler
    {
        void HandleObject(ObjectIdentifier oi);
        object GetInfo();
    }
}
