/*
 * Declares a class with no members, so its instances carry no state.
 */
namespace GCSi.protocols
{
    public class ChatAppObject
    {
    }
}
