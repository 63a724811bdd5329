namespace GCSi.protocols.applications
{
    /// <summary>
    /// A seat's deal: its rack, and the table's tiles (each seat's last discard, slot 5 the
    /// indicator).
    /// </summary>
    public struct OkeyStartIdentifier
    {
        public OkeyTasIdentifier[] Istaka { get; set; }
        public OkeyTasIdentifier[] Pieces { get; set; }
    }
}
