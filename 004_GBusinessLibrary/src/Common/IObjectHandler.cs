/*
 * Declares the contract for receiving an ObjectIdentifier routed to this handler.
 */
using GCSi.protocols;

namespace GBusinessLibrary.Common
{
    public interface IObjectHandler
    {
        void HandleObject(ObjectIdentifier obj);
    }
}
