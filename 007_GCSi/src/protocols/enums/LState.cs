namespace GCSi.protocols.enums
{
    /// <summary>
    /// A seat's state; None, the default, is a free seat.
    /// </summary>
    public enum LState { None, Sat, Ready, Started }
}
