/*
 * A templated main page that looks up its tab, login, main and side parts when the template is
 * applied. It keeps the ConnectionState dependency property in step with the
 * "GroupConnectionStates" visual states. Any change to ConnectionState, and every template
 * application, goes through UpdateVisualStates. Focus entering the tab control clears the side
 * control's menu selection.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BrateTo.Main.Common;
using BrateTo.Main.UserControls;

namespace BrateTo.Main
{
    /// <summary>
    /// The attributes declare the named template part and the two visual states that the style's
    /// template is expected to provide.
    /// </summary>
    [TemplatePart(Name = MainTabControlName, Type = typeof(TabControl))]
    [TemplateVisualState(Name = "StateNotConnected", GroupName = "GroupConnectionStates")]
    [TemplateVisualState(Name = "StateConnected", GroupName = "GroupConnectionStates")]
    public class MainPage : Control
    {
        internal const string MainTabControlName = "MainTabControl";
        internal const string ElementLoginControlName = "ElementLoginControl";
        internal const string ElementMainControlName = "ElementMainControl";
        internal const string ElementSideControlName = "ElementSideControl";

        private TabControl _mainTabControl;
        private LoginControl _elementLoginControl;
        private MainControl _elementMainControl;
        private SideControl _elementSideControl;

        public ConnectionStates ConnectionState
        {
            get { return (ConnectionStates)GetValue(ConnectionStateProperty); }
            set { SetValue(ConnectionStateProperty, value); }
        }
        /// <summary>
        /// The default of NotConnected means the page starts in StateNotConnected, and every later
        /// change runs the callback that re-picks the visual state.
        /// </summary>
        public static readonly DependencyProperty ConnectionStateProperty =
            DependencyProperty.Register("ConnectionState", typeof(ConnectionStates), typeof(MainPage), new PropertyMetadata(ConnectionStates.NotConnected, OnConnectionStatePropertyChanged));

        public static void OnConnectionStatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((MainPage)obj).UpdateVisualStates();
        }

        public MainPage()
        {
            DefaultStyleKey = typeof(MainPage);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Missing or differently typed parts leave these properties null, and only the tab
            // control and the side control are checked before use.
            MainTabControl = GetTemplateChild(MainTabControlName) as TabControl;
            ElementLoginControl = GetTemplateChild(ElementLoginControlName) as LoginControl;
            ElementMainControl = GetTemplateChild(ElementMainControlName) as MainControl;
            ElementSideControl = GetTemplateChild(ElementSideControlName) as SideControl;

            if (MainTabControl != null)
            {
                // The handler is attached only when the tab part exists, so without it the side
                // menu is never cleared on focus.
                MainTabControl.GotFocus += MainTabControl_GotFocus;
            }

            // This runs once the parts exist, so the state set by ConnectionState before the
            // template loaded is applied now.
            UpdateVisualStates();
        }

        private void MainTabControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ElementSideControl != null)
            {
                // Setting -1 closes the side control's open menu.
                ElementSideControl.MainPopControl.SelectedIndex = -1;
            }
        }

        public void UpdateVisualStates()
        {
            // Passing false switches state at once, with no animated transition.
            VisualStateManager.GoToState(this, GetState(ConnectionState), false);
        }

        private string GetState(ConnectionStates state)
        {
            // Every value other than Connected maps to StateNotConnected, so for example an
            // unknown enum value shows as not connected.
            switch (state)
            {
                case ConnectionStates.Connected:
                    return "StateConnected";
                case ConnectionStates.NotConnected:
                    return "StateNotConnected";
                default:
                    return "StateNotConnected";
            }
        }

        public TabControl MainTabControl
        {
            get { return this._mainTabControl; }
            set { this._mainTabControl = value; }
        }

        public LoginControl ElementLoginControl
        {
            get { return this._elementLoginControl; }
            set { this._elementLoginControl = value; }
        }

        public MainControl ElementMainControl
        {
            get { return _elementMainControl; }
            set { _elementMainControl = value; }
        }

        public SideControl ElementSideControl
        {
            get { return _elementSideControl; }
            set { _elementSideControl = value; }
        }
    }
}
