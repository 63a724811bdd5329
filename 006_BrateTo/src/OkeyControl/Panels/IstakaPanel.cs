/*
 * A two-row layout panel that splits its width into 16 equal columns and its height into two
 * halves. Each child is measured to one cell and placed by its attached Row and Column values. A
 * Row of 0 puts it at the top, and any other Row puts it in the lower row, pushed down by RowGap.
 * MeasureOverride computes cell sizes and the lower-row offset into fields that ArrangeOverride
 * reads. Arrange therefore uses whatever the last measure pass stored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using BrateTo.Common;

namespace BrateTo.OkeyControl.Panels
{
    public class IstakaPanel : Panel
    {

        #region Attached properties

        /// <summary>
        /// Attached row index. Only 0 is treated as the top row; every other value lands in the
        /// bottom row.
        /// </summary>
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.RegisterAttached("Row", typeof(int), typeof(IstakaPanel), new PropertyMetadata(0));

        /// <summary>
        /// Attached column index with no range check. With a width of 800, each cell is 50 wide, so
        /// column 3 starts at X = 150.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(IstakaPanel), new PropertyMetadata(0));

        /// <summary>
        /// No default is given, so the gap starts at 0.0. Changes force a new measure because the
        /// bottom-row offset depends on it.
        /// </summary>
        public static readonly DependencyProperty RowGapProperty =
            DependencyProperty.Register("RowGap", typeof(double), typeof(IstakaPanel), new PropertyMetadata(OnRowGapPropertyChanged));

        public static int GetRow(DependencyObject obj)
        {
            return (int)obj.GetValue(RowProperty);
        }

        public static void SetRow(DependencyObject obj, int value)
        {
            obj.SetValue(RowProperty, value);
            // Setting a row through this helper re-measures the enclosing panel. The attached
            // property itself has no change callback.
            IstakaPanel panel = obj.GetParentByType<IstakaPanel>();
            if (panel != null)
                panel.InvalidateMeasure();
        }

        public static int GetColumn(DependencyObject obj)
        {
            return (int)obj.GetValue(ColumnProperty);
        }

        /// <summary>
        /// Only stores the value, with no re-measure request.
        /// </summary>
        public static void SetColumn(DependencyObject obj, int value)
        {
            obj.SetValue(ColumnProperty, value);
        }

        /// <summary>
        /// Row gap.
        /// </summary>
        public double RowGap
        {
            get { return (double)GetValue(RowGapProperty); }
            set { SetValue(RowGapProperty, value); }
        }

        #endregion

        #region Change handlers

        public static void OnRowGapPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The bottom-row offset is computed during measure.
            (obj as IstakaPanel).InvalidateMeasure();
        }

        #endregion

        #region Properties

        #endregion

        #region Controlling variables

        /// <summary>
        /// Shared between the two layout passes. ArrangeOverride reads PieceWidth and Y2 as left by
        /// the most recent measure.
        /// </summary>
        double X1, Y1, X2, Y2, PieceHeight, PieceWidth;

        #endregion

        #region Methods

        /// <summary>
        /// Example: available 800 by 120 with a RowGap of 4 gives PieceWidth 50, PieceHeight 60 and
        /// Y2 64.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            PieceHeight = availableSize.Height / 2;
            PieceWidth = availableSize.Width / 16;

            X1 = 0; Y1 = 0;
            X2 = 0; Y2 = PieceHeight + RowGap;

            foreach (var item in Children)
            {
                // Each child is constrained to a single cell, whatever its content asks for.
                item.Measure(new Size(PieceWidth, PieceHeight));
            }

            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (var item in Children)
            {
                int row = GetRow(item);
                int column = GetColumn(item);

                double X = column * PieceWidth;
                // Any nonzero row uses the offset PieceHeight + RowGap computed during measure.
                double Y = (row == 0) ? 0 : Y2;

                // The child keeps its desired size inside the cell rather than being stretched to
                // fill it.
                item.Arrange(new Rect(X, Y, item.DesiredSize.Width, item.DesiredSize.Height));
            }

            return base.ArrangeOverride(finalSize);
        }

        #endregion
    }
}
