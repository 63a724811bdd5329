using System;
using System.Text;
using GCSi.protocols;
using GBusinessLibrary.Common;
using GBusinessLibrary.Okey.Common;
using BrateTo.OkeyControl.Enumerations;
using GBusinessLibrary.Adapter;
using GCSi.protocols.applications;
using BrateTo.Common;

namespace GBusinessLibrary.Okey.Model
{
    /// <summary>
    /// A per-resource proxy for one Okey game. Player actions are checked by OkeyController first
    /// and reach the server only when the controller accepts them. Incoming server objects are
    /// dispatched by request string in HandleObject, converted to model types, and raised as
    /// GameNotifications with the resource id appended. The controller is built lazily from the
    /// proxy's GameData.
    /// </summary>
    public class GameProxy : IObjectMultiProxy
    {
        /// <summary>
        /// This hides the base NAME. With the rid suffix added by MultiProxy, it forms this proxy's
        /// registered name.
        /// </summary>
        public new const string NAME = "GameProxy";

        private OkeyController _controller;

        public GameData GameData
        {
            get { return Data as GameData; }
        }

        public GameProxy(string rid, GameData data) : base(rid, NAME, data)
        { }

        public GameProxy(string rid, GameData data, IObjectSender sender)
            : base(rid, NAME, data, sender) { }

        public OkeyController Controller
        {
            get
            {
                // The controller is created on first access and wraps the GameData held at that
                // moment.
                if (_controller == null)
                    _controller = new OkeyController(GameData);
                return _controller;
            }
        }

        #region Player Interaction Handlers

        public void PTasCek(PieceLocation where)
        {
            OResult gResult = Controller.PTasCek(where);
            // Only ALLOW sends the draw. Any other result returns without sending or notifying.
            if (gResult.Result == OkeyResult.ALLOW)
            {
                ObjectSender.PlayTasCek(ResourceID, where);
            }
        }
        public void PTasAt(Piece p)
        {
            OResult gResult = Controller.PTasAt(p);
            if (gResult.Result == OkeyResult.ALLOW)
            {
                // The piece is cached only for discards the controller allowed, and before the
                // request is sent.
                Controller.cachePiece = p;
                ObjectSender.PlayTasAt(ResourceID, p);
            }
        }
        public void PBit(WinRequestEventArgs args)
        {
            OResult gResult = Controller.PBit(args);
            // This checks SUCCESS rather than ALLOW. On success, the result's Data must be a
            // FinishData, because it is cast before conversion.
            if (gResult.Result == OkeyResult.SUCCESS)
            {
                ObjectSender.PlayTryWin(ResourceID, ((FinishData)gResult.Data).Convert());
            }
        }

        #endregion

        public override void HandleObject(ObjectIdentifier obj)
        {
            // Requests are matched by exact string, and unmatched ones are ignored. Each branch
            // casts obj.Data directly, so a payload of the wrong type throws.
            if (obj.Request == "Okey_Bit")
            {
                OkeyFinishIdentifier fi = (OkeyFinishIdentifier)obj.Data;
                SendNotification(GameNotifications.APP_PLAYER_BIT, fi.Atilan.Convert());
            }
            else if (obj.Request == "Okey_Game_Info")
            {
                // obj.dID is passed to the conversion together with the game identifier.
                GameData data = ((OkeyGameIdentifier)obj.Data).ToGameData(obj.dID);
                SendNotification(GameNotifications.APP_GAME_INFO, data);
            }
            else if (obj.Request == "Okey_Change_State")
            {
                Lobby.Model.Player player = ((OkeyPlayerIdentifier)obj.Data).Convert();
                SendNotification(GameNotifications.APP_PLAYER_CHANGESTATE, player);
            }
            else if (obj.Request == "Okey_Game_Start")
            {
                // The start payload is converted against this proxy's current GameData.
                GamePlay gPlay = ((OkeyStartIdentifier)obj.Data).Convert(GameData);
                SendNotification(GameNotifications.APP_GAME_START, gPlay);
            }
            else if (obj.Request == "Okey_Gosterge")
            {

            }
            else if (obj.Request == "Okey_Tas_At")
            {
                Piece p = ((OkeyTasIdentifier)obj.Data).Convert();
                SendNotification(GameNotifications.APP_PLAYER_TAS_AT, p);
            }
            else if (obj.Request == "Okey_Tas_Cek")
            {
                // The payload is an unboxed int, so a payload of any other type throws.
                PieceLocation location = ((int)obj.Data).ToPieceLocation();
                if (location == PieceLocation.Center)
                {
                    SendNotification(GameNotifications.APP_PLAYER_ORTACEK);
                }
                else
                {
                    SendNotification(GameNotifications.APP_PLAYER_YANCEK);
                }
            }
            else if (obj.Request == "Okey_TasCekInfo")
            {
                Piece p = ((OkeyTasIdentifier)obj.Data).Convert();
                SendNotification(GameNotifications.APP_PLAYER_SENCEK, p);
            }
            else if (obj.Request == "Okey_Reflect_Observers")
            {
                // A payload that is not a string becomes null and is still forwarded.
                String reflect = obj.Data as String;
                SendNotification(GameNotifications.APP_PLAYER_REFLECT, reflect);
            }
        }

        #region Command Window Handlers
        public void ConsoleCommandRequest()
        {
            // The command is captured before the field is cleared, so the reflected text is the
            // one the user entered and the console input is then reset.
            var command = GameData.Information.ConsoleCommand;
            ObjectSender.ReflectData(ResourceID, command);
            GameData.Information.ConsoleCommand = "";
        }

        #endregion //End of Command Region

        internal void RequestGameReady()
        {
            // The Ready state is converted to an Int32 and sent as a state change addressed to
            // this resource.
            ObjectSender.ChangePlayerState(ResourceID, PlayerStates.Ready.Convert());
        }
    }
}
