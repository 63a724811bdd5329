using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrateTo.Common;
using BrateTo.OkeyControl.Panels;

namespace BrateTo.OkeyControl.Table
{
    /// <summary>
    /// The rack's item container: one piece, whose DataContext is the piece's data. It can be
    /// dragged: dropped on a PieceStack it asks the table to discard or finish with it, dropped on
    /// another slot of the rack it moves there.
    /// </summary>
    public class OkeyPiece : ContentControl
    {
        private bool _dragging;
        private Point _dragStart;
        private TranslateTransform _dragOffset = new TranslateTransform();

        public OkeyPiece()
        {
            this.DefaultStyleKey = typeof(OkeyPiece);
            this.RenderTransform = _dragOffset;
        }

        /// <summary>
        /// The rack reads a piece's data from its DataContext, so it follows the content.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            this.DataContext = newContent;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            _dragging = this.CaptureMouse();
            _dragStart = e.GetPosition(null);
            // Drawn above its neighbours while it moves.
            Canvas.SetZIndex(this, 1);
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_dragging) return;
            Point p = e.GetPosition(null);
            _dragOffset.X = p.X - _dragStart.X;
            _dragOffset.Y = p.Y - _dragStart.Y;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!_dragging) return;
            EndDrag();
            this.ReleaseMouseCapture();
            e.Handled = true;
            Drop(e);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            EndDrag();
        }

        private void EndDrag()
        {
            _dragging = false;
            _dragOffset.X = 0;
            _dragOffset.Y = 0;
            Canvas.SetZIndex(this, 0);
        }

        private void Drop(MouseButtonEventArgs e)
        {
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(null), Application.Current.RootVisual))
            {
                PieceStack stack = element as PieceStack;
                if (stack != null && stack.TableParent != null)
                {
                    stack.TableParent.TasAtRequest(stack, this.DataContext);
                    return;
                }
            }

            IstakaControl rack = this.GetParentByType<IstakaControl>();
            if (rack == null || rack.ItemsHost == null) return;
            Point p = e.GetPosition(rack.ItemsHost);
            if (p.X < 0 || p.Y < 0 || p.X >= rack.ItemsHost.ActualWidth || p.Y >= rack.ItemsHost.ActualHeight) return;
            MoveInRack(rack, rack.GetInsertionIndex(p));
        }

        /// <summary>
        /// The piece's item is taken out and put back, so the rack makes a new container for it at
        /// the insertion index. Taking it out closes its slot (the row pulls its right-hand
        /// neighbours in); Expand opens that slot again, so no other piece moves unless the new
        /// slot is taken, when the row pushes that piece aside.
        /// </summary>
        private void MoveInRack(IstakaControl rack, int to)
        {
            int from = IstakaPanel.GetRow(this) * rack.RowCapacity + IstakaPanel.GetColumn(this);
            if (to == from) return;

            IList items = (rack.ItemsSource as IList) ?? rack.Items;
            object data = this.DataContext;
            int position = items.IndexOf(data);
            if (position < 0) return;

            items.RemoveAt(position);
            rack.Expand(from);
            rack.SetInsertionIndex(to);
            items.Insert(position, data);
        }
    }
}
