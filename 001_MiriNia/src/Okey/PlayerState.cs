/*
 * Tracks one player's fifteen-slot rack and whether a draw or a discard comes next. A draw
 * (TasCek) fills the slot recorded in EmptyPieceIdx and switches to discarding. A discard (TasAt)
 * empties a slot, records it and switches back, so the two alternate and each refuses out of turn.
 * OneExtra gives the opening player the fifteenth tile and starts them on discarding.
 */
using GCSi.protocols.applications;

namespace MiriNia.Okey
{
    public class PlayerState
    {
        /// <summary>
        /// Values of PiecePlayState: true means a draw comes next, false a discard.
        /// </summary>
        internal const bool SHOULD_DRAW = true, SHOULD_THROW = false; 
        public bool PiecePlayState;
        public bool ShouldShowPiece;
        /// <summary>
        /// Slot the next draw fills: 14 after dealing, and -1 once the rack is full.
        /// </summary>
        private int EmptyPieceIdx;
        public OkeyTasIdentifier[] Pieces;

        public PlayerState(OkeyTasIdentifier[] istaka)
        {
            Pieces = istaka;
            PiecePlayState = SHOULD_DRAW;
            ShouldShowPiece = true;
            EmptyPieceIdx = 14;
        }

        public void OneExtra(OkeyTasIdentifier tas)
        {
            Pieces[EmptyPieceIdx] = tas;
            EmptyPieceIdx = -1;
            PiecePlayState = SHOULD_THROW;
        }

        /// <summary>
        /// A successful discard empties the tile's slot, so a resumed round shows the rack as it
        /// is; the next draw fills it.
        /// </summary>
        public bool TasAt(OkeyTasIdentifier t)
        {
            if (PiecePlayState == SHOULD_THROW)
            {
                // Takes the first slot matching on Color and Number, so with duplicates only one
                // copy is removed.
                for (int i = 0; i < Pieces.Length; i++)
                    if (Pieces[i].Color == t.Color && Pieces[i].Number == t.Number)
                    {
                        PiecePlayState = SHOULD_DRAW;
                        EmptyPieceIdx = i;
                        Pieces[i] = new OkeyTasIdentifier();
                        return true;
                    }
            }
            return false;
        }

        public bool AllowTasCek()
        {
            return PiecePlayState == SHOULD_DRAW;
        }

        public bool AllowTasAt()
        {
            return PiecePlayState == SHOULD_THROW;
        }

        public bool TasCek(OkeyTasIdentifier t) 
        {
            if (PiecePlayState == SHOULD_DRAW)
            {
                PiecePlayState = SHOULD_THROW;
                Pieces[EmptyPieceIdx] = t;
                return true;
            }
            return false;
        }
    }
}
