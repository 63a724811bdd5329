/*
 * Extension helpers around GameData. They initialise its information object, enumerate piece
 * locations and directions, and map a seat direction to a screen location relative to the local
 * player's MyDirection. They also change player scores and slots and convert tile colours to
 * brushes. Changes to players raise NotifyPropertyChanged, so bound views refresh. TasResources
 * supplies the shared static brushes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GCSi.protocols;
using System.Windows.Media;
using GBusinessLibrary.Okey.Model;
using GBusinessLibrary.Adapter;
using BrateTo.OkeyControl.Enumerations;


namespace GBusinessLibrary.Okey.Common
{
    public static class GameExtensions
    {
        /// <summary>
        /// initialize a game data object
        /// </summary>
        /// <param name="data">GameData object</param>
        /// <returns>initialized game data</returns>
        public static GameData Initialize(this GameData data)
        {
            // create a game information object
            data.Information = new GameInformation
            {
                ConsoleCommand = "",
                ConsoleHistory = new System.Collections.ObjectModel.ObservableCollection<string>()
            };

            // This returns the same instance, so a call can be chained, as in new
            // GameData().Initialize(). Any earlier Information is replaced.
            return data;
        }

        /// <summary>
        /// Yields a fixed order, Top through Fake, ending with the two non-seat locations Center
        /// and Fake.
        /// </summary>
        public static IEnumerable<PieceLocation> GetLocationEnumerator()
        {
            yield return PieceLocation.Top;
            yield return PieceLocation.Right;
            yield return PieceLocation.Bottom;
            yield return PieceLocation.Left;
            yield return PieceLocation.Center;
            yield return PieceLocation.Fake;

        }

        /// <summary>
        /// This order is fixed and does not follow the seat rotation used by NextDirection.
        /// </summary>
        public static IEnumerable<Direction> GetDirectionEnumerator()
        {
            yield return Direction.North;
            yield return Direction.South;
            yield return Direction.East;
            yield return Direction.West;
        }

        #region İnformation Handle Methods

        /// <summary>
        /// Every player whose ClientID differs from cid loses decrease points, and the player
        /// matching cid keeps their score. For example, with decrease 2, a player on 10 drops to 8.
        /// If cid matches no one, every player is reduced.
        /// </summary>
        public static void WinGame(this GameData data, string cid, Int32 decrease)
        {
            foreach (var p in data.Players)
            {
                if (p.ClientID != cid)
                {
                    UpdateRoundScore(data, p, p.RoundPoints - decrease);
                }
            }
        }

        /// <summary>
        /// The data argument is not used. The score is set and "RoundPoints" is raised on the
        /// player itself.
        /// </summary>
        public static void UpdateRoundScore(this GameData data, Lobby.Model.Player p, Int32 newscore)
        {
            p.RoundPoints = newscore;
            p.NotifyPropertyChanged("RoundPoints");
        }

        public static void UpdatePlayer(this GameData data, Lobby.Model.Player p)
        {
            // Players is indexed by the integer value of the player's relative PieceLocation, so
            // the player replaces whoever sits at that screen position.
            data.Players[(int)data.GetRelativePieceLocation(p.SeatDirection)] = p;
            data.NotifyPropertyChanged("Players");
        }

        /// <summary>
        /// This returns the first player with a matching ClientID, or null when none matches.
        /// </summary>
        public static Lobby.Model.Player GetPlayer(this GameData data, string id)
        {
            foreach (var player in data.Players)
            {
                if (player.ClientID == id)
                    return player;
            }
            return null;
        }

        /// <summary>
        /// Steps forward from the given seat until it reaches MyDirection. Equal is Bottom, one
        /// step is Left (the seat before mine, whose discards I draw), two steps is Top, and
        /// anything else is Right.
        /// </summary>
        public static PieceLocation GetRelativePieceLocation(this GameData data, Direction aDirection)
        {
            if (aDirection == data.MyDirection)
                return PieceLocation.Bottom;
            aDirection = aDirection.NextDirection();
            if (aDirection == data.MyDirection)
                return PieceLocation.Left;
            aDirection = aDirection.NextDirection();
            if (aDirection == data.MyDirection)
                return PieceLocation.Top;

            // No third step is tested, so any direction not matched within two steps maps to
            // Right.
            return PieceLocation.Right;
        }

        public static Direction NextDirection(this Direction d)
        {
            // The rotation order comes from the protocol's nextside, reached by converting to and
            // from its side representation.
            return GCSi.protocols.applications.GameFunctions.nextside(d.Convert()).ToDirection();
        }

        public static Direction PreviousDirection(this Direction d)
        {
            return GCSi.protocols.applications.GameFunctions.previousside(d.Convert()).ToDirection();
        }

        #endregion

        #region View Convert Methods

        /// <summary>
        /// Back (a face-down tile) deliberately maps to the transparent None brush, the same as any
        /// unlisted colour.
        /// </summary>
        public static Brush ToColorBrush(this TasColor color)
        {
            switch (color)
            {
                case TasColor.Back: return TasResources.None;
                case TasColor.Red: return TasResources.Red;
                case TasColor.Blue: return TasResources.Blue;
                case TasColor.Green: return TasResources.Green;
                case TasColor.Yellow: return TasResources.Yellow;
                default: return TasResources.None;
            }
        }

        #endregion
    
    }

    /// <summary>
    /// Each brush is created once in a static field and returned by reference from ToColorBrush, so
    /// every tile of a colour shares one brush object.
    /// </summary>
    public class TasResources
    {
        public TasResources() { }
        public static Brush None = new SolidColorBrush(Colors.Transparent);
        public static Brush Red = new SolidColorBrush(Colors.Red);
        public static Brush Blue = new SolidColorBrush(Colors.Blue);
        public static Brush Green = new SolidColorBrush(Colors.Green);
        public static Brush Yellow = new SolidColorBrush(Colors.Yellow);
        public static Brush White = new SolidColorBrush(Colors.White);
    }
}
