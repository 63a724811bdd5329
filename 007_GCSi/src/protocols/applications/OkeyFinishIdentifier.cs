namespace GCSi.protocols.applications
{
    /// <summary>
    /// A finish: the groups laid down and the tile discarded to finish.
    /// </summary>
    public class OkeyFinishIdentifier
    {
        public FinishGroupIdentifier[] Groups { get; set; }
        public OkeyTasIdentifier Atilan { get; set; }
    }
}
