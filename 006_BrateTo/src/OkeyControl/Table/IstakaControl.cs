/*
 * Keeps okey pieces on a two-row rack with sixteen slots per row, and every item container is an
 * OkeyPiece placed by its IstakaPanel row and column values. A caller first picks a slot with
 * SetInsertionIndex, often using GetInsertionIndex on a drop point. The next container created
 * takes that slot, and preparing it shifts the pieces next to it to make room. Clearing a
 * container removes it and closes the gap. Expand and Collapse open and close a slot without
 * adding a piece, and GetPieceGroups reads the rows back as runs of data items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;
using BrateTo.OkeyControl.Panels;
using BrateTo.OkeyControl.Enumerations;

namespace BrateTo.OkeyControl.Table
{
    public class IstakaControl : ItemsControl
    {

        internal const string ItemsHostName = "ItemsHost";
        /// <summary>
        /// The row and column given to the next container created; both start at 0.
        /// </summary>
        public int DefaultRow;
        public int DefaultColumn;
        private GameControl gameParent;
        public GameControl GameParent
        {
            get { return this.gameParent; }
            set { this.gameParent = value; }
        }

        public IstakaControl()
        {
            this.DefaultStyleKey = typeof(IstakaControl);
            this.InitRows();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ItemsHost = base.GetTemplateChild(ItemsHostName) as ItemsPresenter;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is OkeyPiece)

            {
                OkeyPiece okeyPiece = element as OkeyPiece;
                // The row and column come from GetContainerForItemOverride, so the piece lands at
                // the last insertion index; Add frees that column before storing the piece.
                this.GetRow(IstakaPanel.GetRow(okeyPiece)).Add(okeyPiece, IstakaPanel.GetColumn(okeyPiece));
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            OkeyPiece piece = new OkeyPiece();
            // Every new container takes the current default slot, so SetInsertionIndex must be
            // called before the item is added.
            IstakaPanel.SetRow(piece, this.DefaultRow);
            IstakaPanel.SetColumn(piece, this.DefaultColumn);
            return piece;
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            if (element is OkeyPiece)
            {
                OkeyPiece okeyPiece = element as OkeyPiece;
                int row = IstakaPanel.GetRow(okeyPiece);
                // Remove clears the slot and pulls pieces in from the ShiftDirection side to close
                // the gap.
                this.GetRow(row).Remove(okeyPiece);
            }
        }

        /// <summary>
        /// Each run of adjacent occupied slots becomes one group, top row first, left to right. A
        /// piece whose DataContext is the same object as atilan is left out but does not break the
        /// run. A run made only of such pieces gives no group.
        /// </summary>
        public List<PieceGroup> GetPieceGroups(object atilan)
        {
            List<PieceGroup> groups = new List<PieceGroup>();
            for (int i = 0; i < this.RowCapacity; i++)
            { // Top Pieces
                if (Row0.Pieces[i] != null)
                {
                    var group = new PieceGroup();
                    // The inner loop moves i past the run, and the for loop's own increment then
                    // skips the empty slot that ended it. Example: top-row slots 0 to 2 and 4 to 5
                    // filled give two groups.
                    while (i < Row0.Pieces.Length && Row0.Pieces[i] != null)
                    {
                        if (Row0.Pieces[i].DataContext != atilan)
                            group.Add(Row0.Pieces[i].DataContext);
                        i++;
                    }
                    if (group.Count != 0)
                        groups.Add(group);
                }
            }
            // Runs never cross rows; filled slot 15 in the top row and filled slot 0 in the bottom
            // row form separate groups.
            for (int i = 0; i < this.RowCapacity; i++)
            { // Bottom Pieces
                if (Row1.Pieces[i] != null)
                {
                    var group = new PieceGroup();
                    while (i < Row1.Pieces.Length && Row1.Pieces[i] != null)
                    {
                        if (Row1.Pieces[i].DataContext != atilan)
                            group.Add(Row1.Pieces[i].DataContext);
                        i++;
                    }
                    if (group.Count != 0)
                        groups.Add(group);
                }
            } 
            return groups;
        }

        internal ItemsPresenter ItemsHost { get; set; }

        #region Rows
        private PieceRow DefaultPieceRow
        {
            get
            {
                return GetRow(DefaultRow);
            }
        }
        private PieceRow GetRow(int row)
        {
            // Any row number other than 0 maps to the second row.
            return row == 0 ? this.Row0 : this.Row1;
        }

        private PieceRow GetRowByIndex(int idx)
        {
            // In index form, 0 to 15 is the top row and 16 and above the bottom row; the column is
            // idx % 16.
            return idx < this.RowCapacity ? this.Row0 : this.Row1;
        }

        public int RowCapacity
        {
            get
            {
                return 16;
            }
        }

        private PieceRow Row1 { get; set; }
        private PieceRow Row0 { get; set; }

        private void InitRows()
        {
            this.Row0 = new PieceRow(this.RowCapacity);
            this.Row1 = new PieceRow(this.RowCapacity);
            this.Row0.Row = 0;
            this.Row1.Row = 1;
        }
        #endregion

        public int GetInsertionIndex(Point p)
        {
            double actualHeight = this.ItemsHost.ActualHeight;
            double actualWidth = this.ItemsHost.ActualWidth;
            double colWidth = actualWidth / this.RowCapacity;
            double rowHeight = actualHeight / 2;
            // Both the remainder subtraction and the floor give the whole number of column widths
            // in X. Example: a width of 640 gives colWidth 40, X 95 gives column 2, and a Y past
            // half the height adds 16, for 18. This needs ItemsHost, which is set in
            // OnApplyTemplate.
            int rowCol = (int)Math.Floor((p.X - p.X % colWidth) / colWidth);
            if (p.Y > rowHeight)
            {
                rowCol += this.RowCapacity;
            } return rowCol;
        }

        /// <summary>
        /// The inverse of GetInsertionIndex: 18 sets DefaultRow 1 and DefaultColumn 2.
        /// </summary>
        public void SetInsertionIndex(int idx)
        {
            this.DefaultRow = 0;
            if (idx >= this.RowCapacity)
                this.DefaultRow = 1;
            this.DefaultColumn = idx % this.RowCapacity;
        }

        /// <summary>
        /// Opens the slot at idx without adding a piece, and returns the side the pieces were
        /// pushed toward, or Dock.Bottom when the slot was already empty.
        /// </summary>
        public Dock Expand(int idx)
        {
            return this.GetRowByIndex(idx).PrepareAdd(idx % this.RowCapacity);
        }

        /// <summary>
        /// Passing the Dock that Expand returned pulls the moved pieces back into idx; the slot at
        /// idx should be empty, because the first move writes into it.
        /// </summary>
        public void Collapse(int idx, Dock direction)
        {
            this.GetRowByIndex(idx).DropPieces(idx % this.RowCapacity, direction);
        }

        /// <summary>
        /// One rack row: a fixed slot array indexed by column, where null marks an empty slot.
        /// Shifts move a run of occupied slots one step toward the nearest empty slot.
        /// </summary>
        private class PieceRow
        {
            public int Row { get; set; }

            public Dock ShiftDirection { get; set; }
            public Dock OppositeDirection
            {
                get
                {
                    return this.Opposite(this.ShiftDirection);
                }
            }
            public Dock Opposite(Dock d)
            {
                return d == Dock.Left ? Dock.Right : Dock.Left;
            }

            public PieceRow(int amount)
            {
                this.Pieces = new OkeyPiece[amount];
                this.ShiftDirection = Dock.Right;
            }

            #region Piece Operations
            private void AddPiece(OkeyPiece p, int idx)
            {
                this.Pieces[idx] = p;
                // Keeps the piece's attached row and column in step with its slot, so IstakaPanel
                // lays it out there.
                IstakaPanel.SetRow(p, this.Row);
                IstakaPanel.SetColumn(p, idx);
            }

            private void RemovePiece(int idx)
            {
                this.Pieces[idx] = null;
            }
            #endregion
            #region Pieces
            public OkeyPiece[] Pieces { get; set; }
            public OkeyPiece GetPiece(int idx)
            {
                return this.Pieces[idx];
            }
            #endregion
            public void Add(OkeyPiece p, int idx)
            {
                this.PrepareAdd(idx);
                this.AddPiece(p, idx);
            }

            public void Remove(OkeyPiece p)
            {
                for (int idx = 0; idx < this.Pieces.Length; idx++)
                {
                    if (this.Pieces[idx] == p)
                    {
                        this.RemovePiece(idx);
                        this.DropPieces(idx, ShiftDirection);
                    }
                }
            }

            public void MovePiece(int sidx, int didx)
            {
                // Whatever is at didx is overwritten; in the chains that call this method, each
                // move fills the slot the previous move emptied.
                AddPiece(this.Pieces[sidx], didx);
                this.Pieces[sidx] = null;
            }

            public Dock PrepareAdd(int idx)
            {
                // An occupied slot is pushed toward ShiftDirection when an empty slot lies that
                // way, and otherwise toward the opposite side.
                if (this.Pieces[idx] != null)
                {
                    if (this.Shift(idx, this.ShiftDirection) == 0) // Boş yer yok
                    {
                        this.Shift(idx, this.OppositeDirection);
                        return this.OppositeDirection;
                    }
                    else // Boş yer var
                        return this.ShiftDirection; // Ekle
                }
                return Dock.Bottom; //Direk Ekle
            }

            public int Shift(int idx, Dock direction)
            {
                // Example with Right, idx 3, slots 3 and 4 filled and slot 5 empty: length is 2
                // and sidx is 5, so 4 moves to 5 and 3 moves to 4, leaving slot 3 empty.
                int length = ShiftLength(idx, direction);
                int sidx = ShiftIndex(idx, direction, length);
                this.DropPieces(sidx, length, this.Opposite(direction));
                return length;
            }
            public void DropPieces(int inindex, int length, Dock direction)
            {
                // Each step copies the next slot in direction into inindex, so the run moves one
                // step against direction; a length of zero or less moves nothing.
                while (length-- > 0)
                {
                    int outindex = ShiftIndex(inindex, direction);
                    MovePiece(outindex, inindex);
                    inindex = outindex;
                }
            }

            public void DropPieces(int idx, Dock direction)
            {
                // The count includes the first empty slot, which has nothing to pull, so it is
                // subtracted. Example with Right: a gap at 3, slots 4 and 5 filled and slot 6
                // empty give 3, then 2, so 4 moves to 3 and 5 moves to 4.
                int length = Length(idx, direction);
                int sidx = ShiftIndex(idx, direction, length);
                if (GetPiece(sidx) == null)
                    length--;
                DropPieces(idx, length, direction);
            }

            #region Lengths
            private int ShiftLength(int idx, Dock direction)
            {
                int length = Length(idx, direction);
                int sidx = ShiftIndex(idx, direction, length);
                // Gives 0 when no empty slot lies in direction: either the count ran off the row,
                // or the count was 0 and sidx is idx itself.
                if (IsOutside(sidx) || GetPiece(sidx) != null)
                    return 0;
                return length;
            }
            private int Length(int idx, Dock direction)
            {
                int length = 0;
                // Counts slots from idx up to and including the first empty one; if no empty slot
                // comes before the edge, it counts every slot up to the edge.
                while (!IsOutside(idx = ShiftIndex(idx, direction)))
                {
                    length++;
                    if (this.GetPiece(idx) == null)
                    {
                        break;
                    }
                }
                return length;
            }
            #endregion

            private int ShiftIndex(int idx, Dock direction)
            {
                return ShiftIndex(idx, direction, 1);
            }
            private int ShiftIndex(int idx, Dock direction, int offset)
            {
                // Only Left subtracts, so Right, Top and Bottom all step toward higher columns.
                return direction == Dock.Left ? idx - offset : idx + offset;
            }
            private bool IsOutside(int idx)
            {
                return !(idx >= 0 && idx < this.Pieces.Length);
            }
        }
    }
}
