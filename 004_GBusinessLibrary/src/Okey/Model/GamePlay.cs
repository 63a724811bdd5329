using System.Collections.ObjectModel;

namespace GBusinessLibrary.Okey.Model
{
    /// <summary>
    /// The tiles of a round as this client sees them: its rack (Istaka) and the table's piles,
    /// Pieces, indexed by PieceLocation: each seat's discards at its relative location (Top, Left,
    /// Bottom, Right), Center, and at Fake the indicator.
    /// </summary>
    public class GamePlay
    {
        public ObservableCollection<Piece> Istaka { get; set; }

        public ObservableCollection<Piece>[] Pieces { get; set; }
    }
}
