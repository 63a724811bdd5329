/*
 * A templated content control that shows one of four "talk" elements from its template, picked by
 * the BalloonPlacement dock side. When the template is applied, the control looks up a talk
 * element and a content presenter for each side by name. It then shows the element for the current
 * side. Later placement changes go through the property-changed callback, which collapses the
 * previous side's element and shows the new one. Template parts that are missing or of the wrong
 * type become null and are skipped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;

namespace BrateTo.Okey.Interactions
{
    public class TextBalloon : ContentControl
    {
        #region Properties
        /// <summary>
        /// Chooses which side's talk element is visible; the default is Left.
        /// </summary>
        public static readonly DependencyProperty BalloonPlacementProperty = DependencyProperty.Register("BalloonPlacement", typeof(Dock), typeof(TextBalloon), new PropertyMetadata(Dock.Left, OnBalloonPlacementPropertyChanged));
        public Dock BalloonPlacement
        {
            get { return (Dock)GetValue(BalloonPlacementProperty); }
            set { SetValue(BalloonPlacementProperty, value); }
        }
        public static void OnBalloonPlacementPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Dock oldValue = (Dock)args.OldValue;
            Dock newValue = (Dock)args.NewValue;
            // Runs on every change, including changes made before the template is applied; at that
            // point the element properties are still null, so nothing is shown or hidden.
            TextBalloon ctrl = obj as TextBalloon;
            ctrl.UpdateBalloonLayout(oldValue, newValue);
        }
        #endregion

        public TextBalloon() : base()
        {
            // Makes the TextBalloon default style supply the template whose named parts
            // OnApplyTemplate looks up.
            this.DefaultStyleKey = typeof(TextBalloon);
        }
        /// <summary>
        /// Names of the template parts: one talk element and one content presenter for each dock
        /// side.
        /// </summary>
        internal const string ElementBottomTalkName = "ElementTalkBottom";
        internal const string ElementLeftTalkName = "ElementTalkLeft";
        internal const string ElementRightTalkName = "ElementTalkRight";
        internal const string ElementTopTalkName = "ElementTalkTop";
        internal const string ElementBottomContentName = "ElementContentBottom";
        internal const string ElementLeftContentName = "ElementContentLeft";
        internal const string ElementRightContentName = "ElementContentRight";
        internal const string ElementTopContentName = "ElementContentTop";
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A missing or wrongly typed part becomes null through the as-cast, and the null
            // checks in UpdateBalloonLayout then skip it.
            this.ElementTopTalk = base.GetTemplateChild(ElementTopTalkName) as FrameworkElement;
            this.ElementLeftTalk = base.GetTemplateChild(ElementLeftTalkName) as FrameworkElement;
            this.ElementRightTalk = base.GetTemplateChild(ElementRightTalkName) as FrameworkElement;
            this.ElementBottomTalk = base.GetTemplateChild(ElementBottomTalkName) as FrameworkElement;
            this.ElementTopContent = base.GetTemplateChild(ElementTopContentName) as ContentPresenter;
            this.ElementLeftContent = base.GetTemplateChild(ElementLeftContentName) as ContentPresenter;
            this.ElementRightContent = base.GetTemplateChild(ElementRightContentName) as ContentPresenter;
            this.ElementBottomContent = base.GetTemplateChild(ElementBottomContentName) as ContentPresenter;
            // Passing the same value twice collapses nothing and only makes the current side
            // visible, so the template decides how the other three sides start out.
            this.UpdateBalloonLayout(this.BalloonPlacement, this.BalloonPlacement);
        }

        #region Balloon Talks and Content

        private void UpdateBalloonLayout(Dock oldValue, Dock newValue)
        {
            FrameworkElement newBalloonElement = this.GetBalloonElement(newValue);
            FrameworkElement oldBalloonElement = this.GetBalloonElement(oldValue);

            // The old side is collapsed only when it differs from the new one, so a repeated value
            // never hides the element that is shown just after.
            if (oldValue != newValue)
            {
                if (oldBalloonElement != null)
                {
                    oldBalloonElement.Visibility = Visibility.Collapsed;
                }
            }
            // Example: changing Left to Top collapses ElementTalkLeft and makes ElementTalkTop
            // visible.
            if (newBalloonElement != null)
            {
                newBalloonElement.Visibility = Visibility.Visible;
            }
        }

        internal FrameworkElement ElementBottomTalk { get; set; }
        internal FrameworkElement ElementLeftTalk { get; set; }
        internal FrameworkElement ElementRightTalk { get; set; }
        internal FrameworkElement ElementTopTalk { get; set; }
        internal ContentPresenter ElementBottomContent { get; set; }
        internal ContentPresenter ElementLeftContent { get; set; }
        internal ContentPresenter ElementRightContent { get; set; }
        internal ContentPresenter ElementTopContent { get; set; }

        /// <summary>
        /// Maps a Dock to its side's talk element; a value outside the four sides gives null.
        /// </summary>
        private FrameworkElement GetBalloonElement(Dock dock)
        {
            switch (dock)
            {
                case Dock.Left:
                    return this.ElementLeftTalk;
                case Dock.Right:
                    return this.ElementRightTalk;
                case Dock.Top:
                    return this.ElementTopTalk;
                case Dock.Bottom:
                    return this.ElementBottomTalk;
            }
            return null;
        }
        /// <summary>
        /// The same mapping for the content presenters.
        /// </summary>
        private ContentPresenter GetContentElement(Dock dock)
        {
            switch (dock)
            {
                case Dock.Left:
                    return this.ElementLeftContent;
                case Dock.Right:
                    return this.ElementRightContent;
                case Dock.Top:
                    return this.ElementTopContent;
                case Dock.Bottom:
                    return this.ElementBottomContent;
            }
            return null;
        }
        #endregion
    }
}
