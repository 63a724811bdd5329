/*
 * A templated menu control that keeps its open or closed state in _isOpen and mirrors it into the
 * MenuStates visual group. A header click is handed to the enclosing PopControl, and a close click
 * only notifies subscribers. The IsOpen setter switches state with transitions. OnApplyTemplate
 * re-applies the current state without transitions, so a value set before the template loads still
 * shows once the template parts exist.
 */
using System.Windows;
using System.Windows.Controls;
using BrateTo.Common;

namespace BrateTo.Interactions
{
    /// <summary>
    /// A menu of a PopControl: a header button that opens or closes it, and its content, shown
    /// while it is open. The close button raises OnRequestClose; the owner decides what closes.
    /// </summary>
    [TemplatePart(Name = ElementHeaderButtonName, Type = typeof(Button))]
    [TemplatePart(Name = ElementCloseButtonName, Type = typeof(Button))]
    [TemplateVisualState(Name = "StateClosed", GroupName = "MenuStates")]
    [TemplateVisualState(Name = "StateOpen", GroupName = "MenuStates")]
    public class HeaderedMenu : ContentControl
    {
        /// <summary>
        /// These name the template parts looked up in OnApplyTemplate; a template missing either
        /// part, or giving a non-Button there, leaves that click unwired with no error.
        /// </summary>
        internal const string ElementHeaderButtonName = "ElementHeaderButton";
        internal const string ElementCloseButtonName = "ElementCloseButton";

        public event RoutedEventHandler OnRequestClose;

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(HeaderedMenu), new PropertyMetadata(null));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        private bool _isOpen;

        /// <summary>
        /// Set by the owning PopControl from its SelectedIndex.
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                _isOpen = value;
                // Nothing compares with the old value, so setting the same value again still calls
                // GoToState, and the true argument asks for animated transitions.
                VisualStateManager.GoToState(this, _isOpen ? "StateOpen" : "StateClosed", true);
            }
        }

        public HeaderedMenu()
        {
            // This makes the default style keyed on HeaderedMenu supply the template whose parts
            // OnApplyTemplate expects.
            this.DefaultStyleKey = typeof(HeaderedMenu);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Button header = GetTemplateChild(ElementHeaderButtonName) as Button;
            if (header != null)
                header.Click += new RoutedEventHandler(ElementHeaderButton_Click);

            Button close = GetTemplateChild(ElementCloseButtonName) as Button;
            if (close != null)
                close.Click += new RoutedEventHandler(ElementCloseButton_Click);

            VisualStateManager.GoToState(this, _isOpen ? "StateOpen" : "StateClosed", false);
        }

        private void ElementHeaderButton_Click(object sender, RoutedEventArgs e)
        {
            // When no PopControl is returned, the header click is dropped and the menu's state
            // stays as it is.
            PopControl owner = this.GetParentByType<PopControl>();
            if (owner != null)
                owner.OnMenuHeaderClick(this);
        }

        private void ElementCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the close click does nothing; otherwise the button's
            // RoutedEventArgs are passed on with this menu as sender.
            if (OnRequestClose != null)
                OnRequestClose(this, e);
        }
    }
}
