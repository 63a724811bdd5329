using System.Collections.Generic;
using BrateTo.OkeyControl.Enumerations;

namespace GBusinessLibrary.Adapter
{
    public static class BusinessExtensions
    {
        /// <summary>
        /// Yields the six PieceLocation indices; the deal makes one pile at each.
        /// </summary>
        public static IEnumerable<int> GetPieceLocationEnumerator()
        {
            yield return (int)PieceLocation.Top;
            yield return (int)PieceLocation.Right;
            yield return (int)PieceLocation.Bottom;
            yield return (int)PieceLocation.Left;
            yield return (int)PieceLocation.Fake;
            yield return (int)PieceLocation.Center;
        }
    }    
}
