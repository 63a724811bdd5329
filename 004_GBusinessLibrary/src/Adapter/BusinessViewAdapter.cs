/*
 * Extension methods that translate between the server's protocol identifiers and the business
 * models, in both directions. The lobby conversions turn clients, tables and seats into Client,
 * Game and Player. The game conversions build a client's own view of a table: ToGameData finds the
 * logged-in seat through ConnectionProxy.CID, and GetRelativePieceLocation then places seats and
 * piles relative to it. The enumeration helpers come in pairs, and most of them send an unknown
 * value to a default such as North, 0, None or Empty. Some pairs lose information on a round trip.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using BrateTo.OkeyControl.Enumerations;
using GBusinessLibrary.Connection.Model;
using GBusinessLibrary.Lobby.Model;
using GBusinessLibrary.Main.Model;
using GBusinessLibrary.Okey.Common;
using GBusinessLibrary.Okey.Model;
using GCSi.protocols;
using GCSi.protocols.applications;
using GCSi.protocols.enums;

namespace GBusinessLibrary.Adapter
{
    /// <summary>
    /// Converts between the protocol's identifiers and the business classes. The numbers are the
    /// server's: sides 0 North, 1 West, 2 South, 3 East (play goes 0, 1, 2, 3); tile colours 1, 2,
    /// 3, 8 the suits (Yellow, Red, Green, Blue), 5 the fake, 6 the okey, 0 an empty slot; player
    /// states LState's; a draw location 0 the side pile, anything else the centre.
    /// </summary>
    public static class BusinessViewAdapter
    {
        #region Connection and Lobby

        public static LoginIdentifier Convert(this ConnectionData data)
        {
            return new LoginIdentifier { UserName = data.UserName };
        }

        public static Client Convert(this ClientIdentifier client)
        {
            return new Client { RID = client.rID, Name = client.Name };
        }

        /// <summary>
        /// The lobby's view of a table: its seats by the numeric value of their Direction.
        /// </summary>
        public static Game Convert(this OkeyGameIdentifier game, string rid)
        {
            // The four seats start as null entries so they can be filled by index; a seat the
            // server does not list stays null.
            var result = new Game
            {
                RID = rid,
                Name = game.Options.Name,
                Points = game.Options.GamePoints,
                Players = new ObservableCollection<Player>(new Player[4])
            };
            // Each seat goes to the index of its Direction, so Side 2 lands at
            // (int)Direction.South. If two players share a side, the later one overwrites the
            // earlier, and any side outside 1 to 3 falls to North.
            foreach (OkeyPlayerIdentifier p in game.Players)
                result.Players[(int)p.Side.ToDirection()] = p.Convert();
            return result;
        }

        public static Player Convert(this OkeyPlayerIdentifier player)
        {
            return new Player
            {
                ClientID = player.ID,
                SeatDirection = player.Side.ToDirection(),
                SeatState = ToPlayerState(player.State),
                RoundPoints = player.CPoints
            };
        }

        #endregion

        #region Game

        /// <summary>
        /// A table this client plays at: MyDirection is the seat of the logged-in client
        /// (ConnectionProxy.CID), and Players holds the seats by their location relative to it.
        /// </summary>
        public static GameData ToGameData(this OkeyGameIdentifier game, string rid)
        {
            var data = new GameData
            {
                RID = rid,
                Name = game.Options.Name,
                Points = game.Options.GamePoints,
                RoundTurn = game.Options.RoundTurn.ToDirection()
            };
            // MyDirection must be found before the seats are placed, because their indexes are
            // relative to it. If CID matches no player, MyDirection keeps its default; if it
            // matches several, the last one wins.
            foreach (OkeyPlayerIdentifier p in game.Players)
                if (p.ID == ConnectionProxy.CID)
                    data.MyDirection = p.Side.ToDirection();
            data.Players = new ObservableCollection<Player>(new Player[4]);
            // The seats are filled only after MyDirection is set, since GetRelativePieceLocation
            // reads it. Duplicate sides overwrite, as in the lobby conversion.
            foreach (OkeyPlayerIdentifier p in game.Players)
                data.Players[(int)data.GetRelativePieceLocation(p.Side.ToDirection())] = p.Convert();
            // CurrentTurn follows the side whose turn it is now, while RoundTurn follows the side
            // that opened the round.
            data.CurrentTurn = game.Options.TurnSide.ToDirection();
            return data;
        }

        /// <summary>
        /// The deal of one seat: the rack without its empty slots, and the table's six piles, each
        /// seat's last discard at its relative location and the indicator at Fake.
        /// </summary>
        public static GamePlay Convert(this OkeyStartIdentifier start, GameData data)
        {
            // Slots with colour 0 are dropped, and the remaining tiles keep the server's order.
            var play = new GamePlay
            {
                Istaka = new ObservableCollection<Piece>(start.Istaka.Where(t => t.Color != 0).Select(t => t.Convert())),
                Pieces = new ObservableCollection<Piece>[6]
            };
            // Every pile is created empty first, so the Add calls below never meet a null
            // collection.
            foreach (int slot in BusinessExtensions.GetPieceLocationEnumerator())
                play.Pieces[slot] = new ObservableCollection<Piece>();
            // Indexes 0 to 3 of start.Pieces are the sides' last discards. An empty one (colour 0)
            // is skipped, which leaves that pile empty.
            for (int side = 0; side < 4; side++)
                if (start.Pieces[side].Color != 0)
                    play.Pieces[(int)data.GetRelativePieceLocation(side.ToDirection())].Add(start.Pieces[side].Convert());
            // The indicator at index 5 is added with no colour check.
            play.Pieces[(int)PieceLocation.Fake].Add(start.Pieces[5].Convert());
            return play;
        }

        public static Piece Convert(this OkeyTasIdentifier tas)
        {
            // An unknown colour becomes None, and the number is turned into text, for example 7
            // becomes "7".
            return new Piece { Color = ToTasColor(tas.Color), Number = tas.Number.ToString() };
        }

        public static OkeyTasIdentifier Convert(this Piece piece)
        {
            // Number text is parsed with System.Convert.ToInt32. Text that is not a number throws
            // a FormatException, and a null Number gives 0.
            return new OkeyTasIdentifier(ToColorNumber(piece.Color), System.Convert.ToInt32(piece.Number));
        }

        public static OkeyFinishIdentifier Convert(this FinishData data)
        {
            // Each finishing group keeps its tiles in order along with its mapped group type;
            // Atilan is the tile thrown to finish.
            return new OkeyFinishIdentifier
            {
                Groups = data.Data.Select(g => new FinishGroupIdentifier
                {
                    Group = g.Select(p => p.Convert()).ToArray(),
                    FinishType = ToFinishTypeNumber(g.FinishType)
                }).ToArray(),
                Atilan = data.Atilan.Convert()
            };
        }

        /// <summary>
        /// A new table's options; the server lets seat 0 open the first round.
        /// </summary>
        public static OkeyOptionsIdentifier Convert(this GameOptions options)
        {
            // Only the name, the points and the owner's side are filled; the other option fields
            // keep their defaults.
            return new OkeyOptionsIdentifier
            {
                Name = options.GameName,
                GamePoints = options.SelectedPoints,
                OwnerSide = options.SelectedDirection.Convert()
            };
        }

        #endregion

        #region Enumerations

        /// <summary>
        /// This is the inverse of ToDirection, and North or any other value gives 0.
        /// </summary>
        public static int Convert(this Direction direction)
        {
            switch (direction)
            {
                case Direction.West: return 1;
                case Direction.South: return 2;
                case Direction.East: return 3;
                default: return 0;
            }
        }

        /// <summary>
        /// Any number other than 1, 2 or 3, negatives included, is read as North.
        /// </summary>
        public static Direction ToDirection(this int side)
        {
            switch (side)
            {
                case 1: return Direction.West;
                case 2: return Direction.South;
                case 3: return Direction.East;
                default: return Direction.North;
            }
        }

        /// <summary>
        /// The side pile (the previous seat's discards, on this client's left) is 0; any other
        /// location asks for the centre.
        /// </summary>
        public static int Convert(this PieceLocation location)
        {
            // The mapping loses detail: Top, Right, Center and Fake all become 1, so
            // ToPieceLocation(Convert(Top)) gives back Center.
            return location == PieceLocation.Left ? 0 : 1;
        }

        public static PieceLocation ToPieceLocation(this int where)
        {
            return where == 0 ? PieceLocation.Left : PieceLocation.Center;
        }

        /// <summary>
        /// Playing and TurnTime both become Started, so a TurnTime seat comes back from
        /// ToPlayerState as Playing. Empty and any unlisted state give None.
        /// </summary>
        public static int Convert(this PlayerStates state)
        {
            switch (state)
            {
                case PlayerStates.Busy: return (int)LState.Sat;
                case PlayerStates.Ready: return (int)LState.Ready;
                case PlayerStates.Playing:
                case PlayerStates.TurnTime: return (int)LState.Started;
                default: return (int)LState.None;
            }
        }

        private static PlayerStates ToPlayerState(int state)
        {
            // Any number LState does not name falls to Empty.
            switch ((LState)state)
            {
                case LState.Sat: return PlayerStates.Busy;
                case LState.Ready: return PlayerStates.Ready;
                case LState.Started: return PlayerStates.Playing;
                default: return PlayerStates.Empty;
            }
        }

        private static TasColor ToTasColor(int color)
        {
            // This is the inverse of ToColorNumber; for example 8 gives Blue, and 0 or any
            // unlisted number gives None.
            switch (color)
            {
                case 1: return TasColor.Yellow;
                case 2: return TasColor.Red;
                case 3: return TasColor.Green;
                case 8: return TasColor.Blue;
                case 5: return TasColor.Fake;
                case 6: return TasColor.Okey;
                default: return TasColor.None;
            }
        }

        private static int ToColorNumber(TasColor color)
        {
            // For example Blue gives 8, and None gives 0, the number used for an empty rack slot.
            switch (color)
            {
                case TasColor.Yellow: return 1;
                case TasColor.Red: return 2;
                case TasColor.Green: return 3;
                case TasColor.Blue: return 8;
                case TasColor.Fake: return 5;
                case TasColor.Okey: return 6;
                default: return 0;
            }
        }

        private static int ToFinishTypeNumber(FinishGroupType type)
        {
            // Any other group type gives 0.
            switch (type)
            {
                case FinishGroupType.SAMENUMBER: return 1;
                case FinishGroupType.SAMECOLORINCREASING: return 2;
                case FinishGroupType.SAMECOLORDECREASING: return 3;
                default: return 0;
            }
        }

        #endregion
    }
}
