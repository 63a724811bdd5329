/*
 * Re-raises clicks on its quick-match, create and seek buttons as public events for a parent view
 * to handle, and clears the popup selection when the header menu asks to close. Each click handler
 * checks for subscribers first, so a click with no listener does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using BrateTo.Common;

namespace BrateTo.Main.UserControls
{
    public partial class SideControl : UserControl
    {

        public SideControl()
        {
            InitializeComponent();
            // This subscription has to come after InitializeComponent, because ElementHeaderMenu
            // is only created there.
            this.ElementHeaderMenu.OnRequestClose += new RoutedEventHandler(ElementHeaderMenu_OnRequestClose);
        }

        void ElementHeaderMenu_OnRequestClose(object sender, RoutedEventArgs e)
        {
            // Index -1 leaves no popup item selected, which is how the close is shown.
            MainPopControl.SelectedIndex = -1;
        }   

        private void ElementQuickMatchButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnRequestQuickMatch != null)
                OnRequestQuickMatch(sender, e);
        }

        private void ElementCreateButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnRequestCreateButton != null)
                OnRequestCreateButton(sender, e);
        }

        private void ElementSeekButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnRequestSeekGame != null)
                OnRequestSeekGame(sender, e);
        }

        public event RoutedEventHandler OnRequestQuickMatch;

        public event RoutedEventHandler OnRequestCreateButton;

        public event RoutedEventHandler OnRequestSeekGame;
    }
}
