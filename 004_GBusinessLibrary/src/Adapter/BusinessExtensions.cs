using System.Collections.Generic;

namespace GBusinessLibrary.Adapter
{
    public static class BusinessExtensions
    {
        /// <summary>
        /// Yields six fixed piece-location indices in this order; callers depend on the sequence
        /// and its count.
        /// </summary>
        public static IEnumerable<int> GetPieceLocationEnumerator()
        {
            yield return 0;
            yield return 3;
            yield return 2;
            yield return 1;
            yield return 5;
            yield return 4;
        }
    }    
}
