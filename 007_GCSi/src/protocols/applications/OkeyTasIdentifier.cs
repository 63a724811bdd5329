namespace GCSi.protocols.applications
{
    /// <summary>
    /// A tile. Color 0 is an empty slot; the suits are 1, 2, 3 and 8, 5 is the fake tile and 6 the
    /// okey.
    /// </summary>
    public struct OkeyTasIdentifier
    {
        public int Color { get; set; }
        public int Number { get; set; }

        public OkeyTasIdentifier(OkeyTasIdentifier t)
            : this(t.Color, t.Number)
        {
        }

        public OkeyTasIdentifier(int color, int number)
            : this()
        {
            Color = color;
            Number = number;
        }
    }
}
