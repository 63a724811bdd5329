using System.Windows.Controls;
using System.Windows.Input;
using BrateTo.Common;

namespace BrateTo.OkeyControl.Table
{
    /// <summary>
    /// A pile of pieces on the table (its items, the last one on top). A click on it asks to draw
    /// from it, and an OkeyPiece dropped on it asks to discard or to finish there; the game control
    /// decides by Type which piles answer.
    /// </summary>
    public class PieceStack : ItemsControl
    {
        public PieceStack()
        {
            this.DefaultStyleKey = typeof(PieceStack);
        }

        internal TableControl TableParent { get; set; }

        public PieceStackType Type { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Stacks the table gave no parent take no requests.
            if (TableParent != null && TableParent.GameParent != null)
                TableParent.GameParent.OnRequestTasCek(this, new RequestEventArgs());
        }
    }
}
