/*
 * Connects a GameControl view with the GameProxy obtained through RetrieveMultiProxy. The
 * constructor forwards control requests to proxy calls: console input, ready, drawing from the
 * centre or side, dropping a tile and declaring a win. Game notifications are applied to the
 * proxy's GameData. HandleNotification queues each notification on the control's Dispatcher, so
 * these GameData updates run on the control's thread in the order they arrive.
 */
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using GBusinessLibrary.Common;
using BrateTo.OkeyControl.Enumerations;
using BrateTo.OkeyControl.Table;
using GBusinessLibrary.Okey.Model;
using GBusinessLibrary.Lobby.Model;
using System.Windows;
using GBusinessLibrary.Okey.Common;
using BrateTo.Common;

namespace GBusinessLibrary.Okey.View
{
    public class GameMediator : MultiMediator
    {
        #region Constants

        public new const string NAME = "GameMediator";

        #endregion

        #region Accessors

        private GameControl GameControl
        {
            get { return ViewComponent as GameControl; }
        }

        #endregion
        #region View Methods

        public override IList<string> ListNotificationInterests()
        {
            //view elements depends on model data
            //thus they will follow modeling notifications
            return PrepareListNotificationInterests(new List<string>
                {
                    GameNotifications.APP_GAME_INFO,
                    GameNotifications.APP_GAME_START,
                    GameNotifications.APP_PLAYER_BIT,
                    GameNotifications.APP_PLAYER_CHANGESTATE,
                    GameNotifications.APP_PLAYER_ORTACEK,
                    GameNotifications.APP_PLAYER_SENCEK,
                    GameNotifications.APP_PLAYER_TAS_AT,
                    GameNotifications.APP_PLAYER_YANCEK,
                    GameNotifications.APP_PLAYER_REFLECT,
                    GameNotifications.APP_ISTAKA_AT
                });
        }
        public GameMediator(string rid, GameControl viewComponent)
            : base(rid, NAME, viewComponent)
        {
            // The proxy is looked up once here and captured by every request handler below.
            GameProxy proxy = RetrieveMultiProxy(GameProxy.NAME) as GameProxy;
            GameControl.RequestConsoleInput += (sender,args) => proxy.ConsoleCommandRequest();
            GameControl.RequestGameReady += (sender, args) => proxy.RequestGameReady();
            GameControl.RequestCenterPiece += (sender, args) => proxy.PTasCek(PieceLocation.Center);
            // Side draws always take from the Left pile.
            GameControl.RequestSidePiece += (sender, args) => proxy.PTasCek(PieceLocation.Left);
            GameControl.RequestDropPiece += (sender, args) => proxy.PTasAt(args.Data as Piece);
            GameControl.RequestWinGame += (sender, args) => proxy.PBit(args as WinRequestEventArgs);
        }
        public override void HandleNotification(INotification notification)
        {
            // PrepareHandleNotification runs on the calling thread, before the work is queued to
            // the Dispatcher.
            notification = PrepareHandleNotification(notification);
            GameProxy proxy = RetrieveMultiProxy(GameProxy.NAME) as GameProxy;
            GameControl.Dispatcher.BeginInvoke(() => HandleNotificationSafe(notification, proxy));
        }
        public void HandleNotificationSafe(INotification notification,GameProxy proxy)
        {
            switch (notification.Name)
            {
                case GameNotifications.APP_GAME_INFO:
                    // The body of this notification is unused; the control is simply bound to the
                    // proxy's GameData.
                    GameControl.DataContext = proxy.GameData;
                    break;
                case GameNotifications.APP_GAME_START:
                    proxy.GameData.PlayInfo = notification.Body as GamePlay;
                    // PlayInfo is replaced as a whole, so the property change is raised
                    // explicitly.
                    proxy.GameData.NotifyPropertyChanged("PlayInfo");

                    // A deal, with no discards yet, begins with the turn held by whoever opens the
                    // current round; a round resumed after a leave keeps its turn, and a rack of 14
                    // on my turn draws first.
                    if (proxy.GameData.PlayInfo.Pieces.Take(4).All(pile => pile.Count == 0))
                        proxy.GameData.CurrentTurn = proxy.GameData.RoundTurn;
                    proxy.Controller.GStart();
                    if (proxy.GameData.PlayInfo.Istaka.Count < 15)
                        proxy.Controller.PlayerState.Throw();
                    break;
                case GameNotifications.APP_PLAYER_BIT:
                    // Finishing with the okey, the tile after the indicator, or with the okey
                    // colour costs the others 4 points, otherwise 2, as the table counts.
                    Piece atilan = notification.Body as Piece;
                    // The indicator is the first tile of the Fake pile, and NextPiece with
                    // SAMECOLORINCREASING gives the tile used as the okey.
                    Piece okey = GameFinish.NextPiece(proxy.GameData.PlayInfo.Pieces[(int)PieceLocation.Fake][0], FinishGroupType.SAMECOLORINCREASING);
                    bool isokey = atilan.Color == TasColor.Okey || (atilan.Color == okey.Color && atilan.Number == okey.Number);
                    // The points go to WinGame keyed by the current player's client id; for
                    // example, a finish with an ordinary tile passes 2.
                    proxy.GameData.WinGame(proxy.GameData.CurrentPlayer.ClientID, isokey ? 4 : 2);
                    if (proxy.Controller.IsMyTurn())
                        proxy.Controller.PlayerState.Throw();
                    // After every finish the opening turn moves to the next direction, and the
                    // next APP_GAME_START copies it into CurrentTurn when the discard piles are
                    // empty.
                    proxy.GameData.RoundTurn = GameExtensions.NextDirection(proxy.GameData.RoundTurn);
                    break;
                case GameNotifications.APP_PLAYER_CHANGESTATE:
                    Player player = notification.Body as Player;
                    proxy.GameData.UpdatePlayer(player);
                    break;
                case GameNotifications.APP_PLAYER_ORTACEK:
                    break;
                case GameNotifications.APP_PLAYER_SENCEK:
                    // The drawn piece is added to Istaka whoever's turn it is; only the Draw state
                    // change depends on it being my turn.
                    if (proxy.Controller.IsMyTurn())
                    {
                        proxy.Controller.PlayerState.Draw();
                    }
                    Piece piecesen = notification.Body as Piece;
                    proxy.GameData.PlayInfo.Istaka.Add(piecesen);
                    break;
                case GameNotifications.APP_PLAYER_TAS_AT:
                    if (proxy.Controller.IsMyTurn())
                    {
                        proxy.Controller.PlayerState.Throw();
                        // Removes the piece cached by the controller, not the notification body,
                        // from Istaka.
                        proxy.GameData.PlayInfo.Istaka.Remove(proxy.Controller.cachePiece);
                    }
                    Piece piecedown = notification.Body as Piece;
                    // The piece is added to the pile at the current turn's relative location
                    // before the turn advances; reversing these two lines would put it on the next
                    // player's pile.
                    proxy.GameData.PlayInfo.Pieces[(int)proxy.GameData.RelativeTurnLocation].Add(piecedown);
                    proxy.GameData.CurrentTurn = GameExtensions.NextDirection(proxy.GameData.CurrentTurn);
                    break;
                case GameNotifications.APP_PLAYER_YANCEK:
                    // The pile of the previous player's discards, seen from this seat, loses its
                    // last piece; CurrentTurn has already advanced past that player when their
                    // tile was dropped.
                    var pieces = proxy.GameData.PlayInfo.Pieces[(int)proxy.GameData.GetRelativePieceLocation(GameExtensions.PreviousDirection(proxy.GameData.CurrentTurn))];
                    pieces.RemoveAt(pieces.Count-1);
                    break;
                case GameNotifications.APP_PLAYER_REFLECT:
                    // The body is appended to the console history as text.
                    proxy.GameData.Information.ConsoleHistory.Add(notification.Body as string);
                    break;
                case GameNotifications.APP_ISTAKA_AT:
                    Piece removedPiece = notification.Body as Piece;
                    // Removes the given piece from Istaka by the collection's equality.
                    proxy.GameData.PlayInfo.Istaka.Remove(removedPiece);
                    break;
            }
        }
        #endregion

    }
}
