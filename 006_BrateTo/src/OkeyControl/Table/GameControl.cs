/*
 * A game table control that holds the istaka, table and information parts. It gives the istaka and
 * table parts a back-reference to itself, and routes their requests outward as events. Piece stack
 * requests arrive at OnRequestTasCek and OnRequestTasAt and are sorted by the stack's
 * PieceStackType. NotifyRequest then maps each request name to one of its events. Console input
 * and game-ready notices are forwarded as separate events. The template parts must be resolved in
 * OnApplyTemplate before UpdateGameLayout wires the back-references.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using BrateTo.Common;

namespace BrateTo.OkeyControl.Table
{
    [TemplatePart(Name = ElementIstakaControlName, Type = typeof(IstakaControl))]
    [TemplatePart(Name = ElementTableControlName, Type = typeof(TableControl))]
    [TemplatePart(Name = ElementInformationControlName, Type = typeof(BrateTo.OkeyControl.Information.InformationControl))]
    public class GameControl : Control
    {
        #region Template Parts

        /// <summary>
        /// Part names looked up in the template. The istaka and table parts are required by
        /// UpdateGameLayout.
        /// </summary>
        internal const string ElementIstakaControlName = "ElementIstakaControl";
        internal const string ElementTableControlName = "ElementTableControl";
        internal const string ElementInformationControlName = "ElementInformationControl";
        
        #endregion

        #region Requests

        /// <summary>
        /// Request names used as keys in NotifyRequest. Each maps to the event with the same name
        /// minus the suffix.
        /// </summary>
        public const string RequestSitName = "RequestSit";
        public const string RequestLeaveName = "RequestLeave";
        public const string RequestChangeStateName = "RequestChangeState";
        public const string RequestDropPieceName = "RequestDropPiece";
        public const string RequestWinGameName = "RequestWinGame";
        public const string RequestSidePieceName = "RequestSidePiece";
        public const string RequestCenterPieceName = "RequestCenterPiece";

        #endregion

        #region Constructors

        public GameControl()
        {
            this.DefaultStyleKey = typeof(GameControl);
        }

        #endregion

        #region Template Connections

        /*
         * Template Parts
         */

        internal IstakaControl ElementIstakaControl
        {
            get;
            set;
        }

        internal TableControl ElementTableControl
        {
            get;
            set;
        }

        public BrateTo.OkeyControl.Information.InformationControl ElementInformationControl
        {
            get;
            set;
        }        
        #endregion

        #region Events

        public event RoutedEventHandler RequestConsoleInput;

        /// <summary>
        /// Forwards the original sender and arguments unchanged to subscribers.
        /// </summary>
        public void OnRequestConsoleInput(object sender, RoutedEventArgs args)
        {
            if (RequestConsoleInput != null)
                RequestConsoleInput(sender, args);
        }
        
        public event RequestEventHandler RequestSit;

        public event RequestEventHandler RequestLeave;

        public event RequestEventHandler RequestChangeState;

        public event RequestEventHandler RequestDropPiece;

        public event RequestEventHandler RequestWinGame;

        public event RequestEventHandler RequestCenterPiece;

        public event RequestEventHandler RequestSidePiece;

        /// <summary>
        /// The sender must be a PieceStack. Orta stacks raise RequestCenterPiece, Left stacks raise
        /// RequestSidePiece, and every other type is ignored.
        /// </summary>
        public void OnRequestTasCek(object sender, RequestEventArgs args)
        {
            PieceStack s = sender as PieceStack;
            switch (s.Type)
            {
                case PieceStackType.Orta:
                    NotifyRequest(sender, args, RequestCenterPieceName);
                    break;
                case PieceStackType.Left:
                    NotifyRequest(sender, args, RequestSidePieceName);
                    break;
            }
        }

        /// <summary>
        /// The sender must be a PieceStack. Right stacks raise RequestDropPiece, Bitilen stacks
        /// raise RequestWinGame with grouped pieces, and other types do nothing.
        /// </summary>
        public void OnRequestTasAt(object sender, RequestEventArgs args)
        {
            PieceStack s = sender as PieceStack;
            switch (s.Type)
            {
                case PieceStackType.Bitilen:
                    // Groups are computed by the istaka part from the request data and attached to
                    // a WinRequestEventArgs built from the original arguments.
                    List<PieceGroup> groups = ElementIstakaControl.GetPieceGroups(args.Data);
                    WinRequestEventArgs wArgs = new WinRequestEventArgs(args);
                    wArgs.Groups = groups;
                    NotifyRequest(sender, wArgs, RequestWinGameName);
                    break;
                case PieceStackType.Right:
                    NotifyRequest(sender, args, RequestDropPieceName);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check. An unknown request name or an
        /// event with no subscribers raises nothing.
        /// </summary>
        internal void NotifyRequest(object sender, RequestEventArgs args, String request)
        {
            RequestEventHandler Target = null;
            switch (request)
            {
                case RequestSitName:
                    Target = RequestSit;
                    break;

                case RequestLeaveName:
                    Target = RequestLeave;
                    break;

                case RequestChangeStateName:
                    Target = RequestChangeState;
                    break;

                case RequestDropPieceName:
                    Target = RequestDropPiece;
                    break;

                case RequestWinGameName:
                    Target = RequestWinGame;
                    break;

                case RequestSidePieceName:
                    Target = RequestSidePiece;
                    break;

                case RequestCenterPieceName:
                    Target = RequestCenterPiece;
                    break;
            }

            if (Target != null)
            {
                Target(sender, args);
            }
        }

        internal void OnRequestGameReady()
        {
            // Raised with this control as sender and null arguments.
            if (RequestGameReady!= null) RequestGameReady(this, null);
        }

        public event RequestEventHandler RequestGameReady;
      
        #endregion

        
        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Connect template parts, if there are any

            ElementIstakaControl = GetTemplateChild(ElementIstakaControlName) as IstakaControl;
            ElementTableControl = GetTemplateChild(ElementTableControlName) as TableControl;
            ElementInformationControl = GetTemplateChild(ElementInformationControlName) as BrateTo.OkeyControl.Information.InformationControl;

            // Runs after the lookups above, because it uses the parts they resolve.
            UpdateGameLayout();
        }

        /// <summary>
        /// Both parts must exist in the template; a missing one makes these assignments throw.
        /// </summary>
        private void UpdateGameLayout()
        {
            ElementTableControl.GameParent = this;
            ElementIstakaControl.GameParent = this;
        }
        #endregion

    }
}
