/*
 * Declares the contract for passing an ObjectIdentifier on to be sent.
 */
using GCSi.protocols;
namespace GBusinessLibrary.Common
{
    public interface IObjectSender
    {
        void SendObject(ObjectIdentifier obj);
    }
}
