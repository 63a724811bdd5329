/*
 * A lobby seat control that shows an empty or taken visual state based on SeatState. Clicking its
 * empty-seat part while the seat is free asks the enclosing LobbyControl to join a game. It finds
 * the lobby with GetParentByType and the game's context holder with GetParentByName. It then
 * passes that holder and the seat's SeatDirection to LobbyControl.OnRequestJoinGame. No state is
 * cached: every click walks the ancestor chain again, so the seat must sit inside both ancestors
 * when clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BrateTo.OkeyControl.Enumerations;
using BrateTo.Common;

namespace BrateTo.Lobby.Clients
{
    [TemplatePart(Name = ElementProfilePresenterName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = GameVisualStates.StateEmpty, GroupName = GameVisualStates.GroupSeatStates)]
    [TemplateVisualState(Name = GameVisualStates.StateTaken, GroupName = GameVisualStates.GroupSeatStates)]
    public class GameSeatControl : Control
    {
        #region Template Parts

        internal const string ElementProfilePresenterName = "ElementProfilePresenter";
        internal const string ElementEmptySeatName = "ElementEmptySeat";
        internal const string ElementLobbyParentName = "ElementLobbyControl";
        /// <summary>
        /// Name of the ancestor element passed to the lobby as the game reference in a join
        /// request.
        /// </summary>
        internal const string ElementGameOutContextHolderName = "ElementGameOutContextHolder";

        #endregion

        #region Properties
        /// <summary>
        /// No default value is given, so it stays null until set. Its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ProfileTemplateProperty =
            DependencyProperty.Register(
                "ProfileTemplate",
                typeof(DataTemplate),
                typeof(GameSeatControl),
                new PropertyMetadata(OnProfileTemplatePropertyChanged)
            );

        public DataTemplate ProfileTemplate
        {
            get { return (DataTemplate)GetValue(ProfileTemplateProperty); }
            set { SetValue(ProfileTemplateProperty, value); }
        }

        public static void OnProfileTemplatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// No default is given, so it starts at the enum's zero value. Every change reapplies the
        /// Empty/Taken visual state with transitions.
        /// </summary>
        public static readonly DependencyProperty SeatStateProperty = 
            DependencyProperty.Register(
                "SeatState", 
                typeof(PlayerStates), 
                typeof(GameSeatControl), 
                new PropertyMetadata(OnSeatStatePropertyChanged)
            );

        public PlayerStates SeatState
        {
            get { return (PlayerStates)GetValue(SeatStateProperty); }
            set { SetValue(SeatStateProperty, value); }
        }

        public static void OnSeatStatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as GameSeatControl).UpdateVisualStates(true);
        }

        /// <summary>
        /// Defaults to North. It tells the lobby which seat was clicked.
        /// </summary>
        public static readonly DependencyProperty SeatDirectionProperty =
            DependencyProperty.Register(
                "SeatDirection",
                typeof(Direction),
                typeof(GameSeatControl),
                new PropertyMetadata(Direction.North)
            );
       
        public Direction SeatDirection
        {
            get { return (Direction)GetValue(SeatDirectionProperty); }
            set { SetValue(SeatDirectionProperty, value); }
        }

        #endregion

        #region Constructors

        public GameSeatControl()
        {
            // Selects the default style keyed to this type, which provides the template.
            this.DefaultStyleKey = typeof(GameSeatControl);
        }

        #endregion

        #region Private members

        #region Template Connections

        /*
         * Template Parts
         */

        internal ContentPresenter ElementProfilePresenter
        {
            get;
            set;
        }


        internal FrameworkElement ElementEmptySeat
        { 
            get; 
            set; 
        }

        /*
         * Template Part Helpers
         */

        internal LobbyControl LobbyParent
        {
            get
            {
                // Searched on every read and never cached. It is null when the seat has no
                // LobbyControl ancestor.
                return this.GetParentByType<LobbyControl>();
            }
        }

        #endregion

        #region Events
        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // Connect template parts, if there are any
            ElementProfilePresenter = GetTemplateChild(ElementProfilePresenterName) as ContentPresenter;
            ElementEmptySeat = GetTemplateChild(ElementEmptySeatName) as FrameworkElement;
            // Only clicks on the empty-seat part can start a join request; a template without
            // that part shows the seat only.
            if (ElementEmptySeat != null)
                ElementEmptySeat.MouseLeftButtonDown += new MouseButtonEventHandler(ElementEmptySeat_MouseLeftButtonDown);
            
            
            // Applies the state for the current SeatState, which may have been set before the
            // template was applied.
            UpdateVisualStates(true);
        }

      
        /// <summary>
        /// Every condition must hold for a join request: the seat is Empty, a LobbyControl ancestor
        /// exists, and the named context holder exists. If any fails, the click is silently
        /// ignored. LobbyParent is looked up twice here, once per use.
        /// </summary>
        private void ElementEmptySeat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SeatState == PlayerStates.Empty)
            {
                if (LobbyParent != null)
                {
                    DependencyObject gameOutContextHolder = this.GetParentByName(ElementGameOutContextHolderName);

                    if (gameOutContextHolder != null)
                    {
                       // The holder element itself is passed as the sender, together with this
                       // seat's direction.
                       LobbyParent.OnRequestJoinGame(gameOutContextHolder, this.SeatDirection);
                    } 
                }
            }
        }





        /// <summary>
        /// Any SeatState other than Empty shows the taken state.
        /// </summary>
        private void UpdateVisualStates(bool useTransitions)
        {
            if (SeatState == PlayerStates.Empty)
            {
                VisualStateManager.GoToState(this, GameVisualStates.StateEmpty, useTransitions);
            }
            else
            {
                VisualStateManager.GoToState(this, GameVisualStates.StateTaken, useTransitions);
            }
        }
        #endregion

        #endregion

    }
}
