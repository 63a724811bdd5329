/*
 * A templated console control that shows one of four visual states chosen by CVisibility and
 * raises RequestConsoleInput when Enter is pressed in its input box. OnApplyTemplate finds the
 * input TextBox by name, hooks its KeyDown handler and applies the current state. Later changes to
 * CVisibility reapply the state through the property callback. Each key press also pushes the
 * box's bound Text to its binding source, so the source follows the typing rather than waiting for
 * focus loss.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace BrateTo.Interactions
{
    [TemplatePart(Name = ElementSingleContentName, Type = typeof(ContentControl))]
    [TemplatePart(Name = ElementFullContentName, Type = typeof(ContentControl))]
    [TemplateVisualState(Name = "StateVCollapsed", GroupName = "GroupConsoleVisibility")]
    [TemplateVisualState(Name = "StateVSingle", GroupName = "GroupConsoleVisibility")]
    [TemplateVisualState(Name = "StateVHalf", GroupName = "GroupConsoleVisibility")]
    [TemplateVisualState(Name = "StateVFull", GroupName = "GroupConsoleVisibility")]

    public class ConsoleControl : Control
    {
         #region Template Parts

        /// <summary>
        /// Part names looked up in the control template. Only the input box name is resolved in
        /// this class.
        /// </summary>
        internal const string ElementSingleContentName = "ElementSingleContent";
        internal const string ElementFullContentName = "ElementFullContent";
        internal const string ElementConsoleInputName = "ElementConsoleInput";

        #endregion

        #region Properties

        /// <summary>
        /// Raised on Enter with this control as sender and null arguments. By then the bound source
        /// already holds the entered line.
        /// </summary>
        public event RoutedEventHandler RequestConsoleInput;

        /// <summary>
        /// Defaults to Collapsed. Every change goes through OnCVisibilityPropertyChanged, which
        /// moves the control to the matching visual state.
        /// </summary>
        public static readonly DependencyProperty CVisibilityProperty =
            DependencyProperty.Register(
            "CVisibility",
            typeof(ConsoleVisibility),
            typeof(ConsoleControl),
            new PropertyMetadata(
                ConsoleVisibility.Collapsed, OnCVisibilityPropertyChanged
                )
            );


        public ConsoleVisibility CVisibility
        {
            get { return (ConsoleVisibility)GetValue(CVisibilityProperty); }
            set { SetValue(CVisibilityProperty, value); }
        }

        /// <summary>
        /// If the template is not applied yet, the state change has nothing to act on, and
        /// OnApplyTemplate sets the state afterwards.
        /// </summary>
        public static void OnCVisibilityPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
           
            ((ConsoleControl)obj).UpdateVisualState();
        }

        #endregion

        #region Constructors

        public ConsoleControl()
        {
            // Tells the framework to use the default style keyed to this type, which supplies the
            // template and its visual states.
            this.DefaultStyleKey = typeof(ConsoleControl);
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Connect template parts, if there are any
            ElementConsoleInput = GetTemplateChild(ElementConsoleInputName) as TextBox;

            if (ElementConsoleInput != null)
                ElementConsoleInput.KeyDown += new KeyEventHandler(ElementConsoleInput_KeyDown);

            // Applies the current CVisibility right away, so a value set before the template
            // existed still takes effect.
            UpdateVisualState();
        }

        /// <summary>
        /// Example: the box holds "help" and Enter is pressed. The source receives "help",
        /// subscribers are notified, the box is cleared, and the trailing UpdateSource then writes
        /// "" to the source.
        /// </summary>
        void ElementConsoleInput_KeyDown(object sender, KeyEventArgs e)
        {
            // A box whose Text is not bound has nothing to push.
            BindingExpression input = ElementConsoleInput.GetBindingExpression(TextBox.TextProperty);

            if (e.Key == Key.Enter)
            {
                // The whole text is pushed to the source first (a key's own push runs before the
                // box takes that key), so subscribers read it. The event arguments are null.
                if (input != null)
                    input.UpdateSource();
                if (RequestConsoleInput != null)
                    RequestConsoleInput(this, null);

                // Clearing happens after the event, so subscribers still see the entered text in
                // the source.
                ElementConsoleInput.Text = "";
            }

            // Runs for every key, Enter included. After Enter it pushes the cleared text.
            if (input != null)
                input.UpdateSource();
        }

        internal ContentControl ElementSingleContent
        {
            get;
            set;
        }

        internal ContentControl ElementFullContent
        {
            get;
            set;
        }

        internal TextBox ElementConsoleInput
        {
            get;
            set;
        }

        public void UpdateVisualState()
        {
            VisualStateManager.GoToState(this, GetVState(CVisibility), true);
        }

        /// <summary>
        /// Maps each enum value to a state name declared in the TemplateVisualState attributes. Any
        /// other value falls back to the collapsed state.
        /// </summary>
        public string GetVState(ConsoleVisibility visibility)
        {
            switch (visibility)
            {
                case ConsoleVisibility.Collapsed:
                    return "StateVCollapsed";
                case ConsoleVisibility.Single:
                    return "StateVSingle";
                case ConsoleVisibility.Half:
                    return "StateVHalf";
                case ConsoleVisibility.Full:
                    return "StateVFull";
                default:
                    return "StateVCollapsed";
            }
        }
        #endregion

    }
}
