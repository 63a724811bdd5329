using System.Windows;
using System.Windows.Controls;

namespace BrateTo.Interactions
{
    /// <summary>
    /// A row of HeaderedMenu items of which at most one is open: the one at SelectedIndex. A click
    /// on a menu's header opens it, or closes it when it is already open; -1 closes the open menu.
    /// </summary>
    public class PopControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(
                "SelectedIndex",
                typeof(int),
                typeof(PopControl),
                new PropertyMetadata(-1, OnSelectedIndexPropertyChanged)
            );

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public static void OnSelectedIndexPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((PopControl)obj).UpdateMenus();
        }

        public PopControl()
        {
            this.DefaultStyleKey = typeof(PopControl);
        }

        /// <summary>
        /// Called by a menu whose header was clicked.
        /// </summary>
        internal void OnMenuHeaderClick(HeaderedMenu menu)
        {
            int idx = Items.IndexOf(menu);
            SelectedIndex = (idx == SelectedIndex) ? -1 : idx;
        }

        private void UpdateMenus()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                HeaderedMenu menu = Items[i] as HeaderedMenu;
                if (menu != null)
                    menu.IsOpen = (i == SelectedIndex);
            }
        }
    }
}
