namespace GCSi.protocols.applications
{
    /// <summary>
    /// The four seats are 0 to 3; play goes from each seat to the one numbered after it.
    /// </summary>
    public static class GameFunctions
    {
        public static int nextside(int side)
        {
            return (side + 1) % 4;
        }

        public static int previousside(int side)
        {
            return (side + 3) % 4;
        }
    }
}
