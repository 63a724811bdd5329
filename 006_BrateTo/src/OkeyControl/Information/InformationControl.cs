using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using BrateTo.Interactions;
using BrateTo.OkeyControl.Table;
using BrateTo.Common;

namespace BrateTo.OkeyControl.Information
{
    /// <summary>
    /// Info panel for a seat: a ready button and a console button that opens or cycles the
    /// template's console.
    /// </summary>
    public class InformationControl : Control
    {

        internal const string ElementReadyButtonName = "ElementReadyButton";
        internal const string ElementConsoleButtonName = "ElementConsoleButton";
        internal const string ElementConsoleControlName = "ElementConsoleControl";

        public InformationControl()
        {
            this.DefaultStyleKey = typeof(InformationControl);
        }

        internal Button ElementReadyButton
        {
            get;
            set;
        }

        internal Button ElementConsoleButton
        {
            get;
            set;
        }

        public ConsoleControl ElementConsoleControl
        {
            get;
            set;
        }

        public ConsoleControl ElementConsoleControl2
        {
            get;
            set;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ElementReadyButton = GetTemplateChild(ElementReadyButtonName) as Button;
            // Both buttons must exist in the template, because the click handlers are attached
            // without a null check.
            ElementReadyButton.Click += new RoutedEventHandler(ElementReadyButton_Click);

            ElementConsoleButton = GetTemplateChild(ElementConsoleButtonName) as Button;
            ElementConsoleButton.Click += new RoutedEventHandler(ElementConsoleButton_Click);

            // One console type now: both properties hold the same part, so the first branch below
            // always runs and the ...2 paths are only reached with no console in the template.
            ElementConsoleControl2 = GetTemplateChild(ElementConsoleControlName) as ConsoleControl;
            ElementConsoleControl = GetTemplateChild(ElementConsoleControlName) as ConsoleControl;
            // Console input is wired to GameParent only when the control already sits under a
            // GameControl at template time; otherwise the event stays unhooked.
            if (ElementConsoleControl != null)
            {
                if (GameParent != null)
                    ElementConsoleControl.RequestConsoleInput += new RoutedEventHandler(GameParent.OnRequestConsoleInput);
            }
            else {
                if (GameParent != null)
                {
                    if (ElementConsoleControl2 != null)
                        ElementConsoleControl2.RequestConsoleInput += new RoutedEventHandler(GameParent.OnRequestConsoleInput);
                }
            }
        }
        void ElementReadyButton_Click(object sender, RoutedEventArgs e)
        {
            if (GameParent!=null)
                GameParent.OnRequestGameReady();
        }

        void ElementConsoleButton_Click(object sender, RoutedEventArgs e)
        {
            // A console in the template cycles through four sizes; without one, the
            // Collapsed/Single toggle below is reached, and throws.
            if (ElementConsoleControl != null)
                SwitchConsoleState();
            else { 
                SwitchConsoleState2();
            }
        }

         /// <summary>
         /// ElementConsoleControl2 holds the same part as ElementConsoleControl, so this runs only
         /// when the template has no console, and then throws.
         /// </summary>
         public void SwitchConsoleState2()
        {
            if (ElementConsoleControl2.CVisibility == ConsoleVisibility.Collapsed)
                ElementConsoleControl2.CVisibility = ConsoleVisibility.Single ;
            else
                ElementConsoleControl2.CVisibility = ConsoleVisibility.Collapsed;

        }

        public void SwitchConsoleState()
        {
            // Cycle order is Collapsed, Single, Half, Full, then back to Collapsed. Any other
            // value is left unchanged.
            switch (ElementConsoleControl.CVisibility)
            {
                case ConsoleVisibility.Collapsed:
                    ElementConsoleControl.CVisibility = ConsoleVisibility.Single;
                    break;
                case ConsoleVisibility.Single:
                    ElementConsoleControl.CVisibility = ConsoleVisibility.Half;
                    break;
                case ConsoleVisibility.Half:
                    ElementConsoleControl.CVisibility = ConsoleVisibility.Full;
                    break;
                case ConsoleVisibility.Full:
                    ElementConsoleControl.CVisibility = ConsoleVisibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Walks up the visual tree on every read, so the result is null until the control is
        /// placed under a GameControl.
        /// </summary>
        public GameControl GameParent
        {
            get
            {
                return this.GetParentByType<GameControl>();
            }
        }
    }
}
