using System.Windows.Controls;
using System.Windows.Input;

namespace BrateTo.OkeyControl.Table
{
    /// <summary>
    /// A seat at the table, showing the player its DataContext holds. TableControl tells it its
    /// table and the side it docks on; a click on it asks the table to sit there.
    /// </summary>
    public class SeatControl : Control
    {
        public SeatControl()
        {
            this.DefaultStyleKey = typeof(SeatControl);
        }

        internal TableControl TableParent { get; set; }

        public Dock SeatPlacement { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (TableParent != null)
                TableParent.SitRequest(this);
        }
    }
}
