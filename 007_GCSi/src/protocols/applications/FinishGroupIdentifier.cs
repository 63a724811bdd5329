namespace GCSi.protocols.applications
{
    /// <summary>
    /// One group of a finish. FinishType: 1 the same number, 2 a run upwards, 3 a run downwards.
    /// </summary>
    public class FinishGroupIdentifier
    {
        public OkeyTasIdentifier[] Group { get; set; }
        public int FinishType { get; set; }
    }
}
