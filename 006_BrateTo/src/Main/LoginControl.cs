/*
 * A login control whose template button raises OnRequestLogin and whose IsActive property switches
 * between the Active and Busy visual states. OnApplyTemplate connects the button and applies the
 * initial state. Later IsActive changes reapply it through the property callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using BrateTo.Common;

namespace BrateTo.Main
{
    [TemplatePart(Name = ElementLoginButtonName, Type = typeof(Button))]
    [TemplateVisualState(Name = "Active", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "Busy", GroupName = "ActiveStates")]
    public class LoginControl : Control
    {
        #region Properties
        /// <summary>
        /// Raised on every button click with this control as sender and null arguments.
        /// </summary>
        public event RequestEventHandler OnRequestLogin; 

        /// <summary>
        /// Defaults to true, so the control starts in the Active state.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                "IsActive", 
                typeof(bool), 
                typeof(LoginControl), 
                new PropertyMetadata(true, OnIsActivePropertyChanged)
            );

        /// <summary>
        /// Observation of user login. Property tells 
        /// is this control active.
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Are being connected right now or not.
        /// </summary>
        public static void OnIsActivePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((LoginControl)obj).UpdateVisualStates(true);
        }

        #endregion

        #region Constructors

        public LoginControl()
        {
            // Uses the default style keyed to this type, which must define the button part.
            this.DefaultStyleKey = typeof(LoginControl);
        }

        #endregion

        #region Template Parts

        internal const string ElementLoginButtonName = "ElementLoginButton";


        internal Button ElementLoginButton
        { 
            get; 
            set; 
        }

        #endregion

        #region Template Part Helpers
        #endregion

        #region Methods

        /// <summary>
        /// The template must supply a Button named ElementLoginButton: the subscription below has
        /// no null check.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Connect template parts, if there are any
            ElementLoginButton = GetTemplateChild(ElementLoginButtonName) as Button;
            ElementLoginButton.Click += new RoutedEventHandler(ElementLoginButton_Click);

            UpdateVisualStates(true);
        }

        #endregion

        #region Events

        /// <summary>
        /// IsActive is not consulted here. The Busy state only changes visuals unless the template
        /// itself disables the button.
        /// </summary>
        private void ElementLoginButton_Click(object sender, RoutedEventArgs e)
        {
           if (OnRequestLogin != null)
               OnRequestLogin(this, null);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Uses "Active" for true and "Busy" for false, matching the ActiveStates group declared on
        /// the class.
        /// </summary>
        private void UpdateVisualStates(bool useTransitions)
        {
            if (IsActive)
            {
                VisualStateManager.GoToState(this, "Active", useTransitions);
            }
            else
            {
                VisualStateManager.GoToState(this, "Busy", useTransitions);
            }
        }

        #endregion
    }
}
