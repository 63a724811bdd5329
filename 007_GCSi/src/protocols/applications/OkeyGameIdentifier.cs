namespace GCSi.protocols.applications
{
    /// <summary>
    /// A table: its options and its four seats, indexed by side.
    /// </summary>
    public class OkeyGameIdentifier
    {
        public OkeyOptionsIdentifier Options { get; set; }
        public OkeyPlayerIdentifier[] Players { get; set; }
    }
}
