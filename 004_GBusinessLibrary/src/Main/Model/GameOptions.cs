/*
 * Holds the options chosen for a new game: a seat direction from a fixed list of four, round
 * points of 10, 20 or 30, and a game name.
 */
using GBusinessLibrary.Common;
using BrateTo.OkeyControl.Enumerations;

namespace GBusinessLibrary.Main.Model
{
    public class GameOptions : SimpleNotifier
    {
        /// <summary>
        /// Directions returns this same array, so changes made to it by callers persist.
        /// </summary>
        private Direction[] _directions = { Direction.South, Direction.East, Direction.North, Direction.West };
        public Direction[] Directions
        {
            get
            {
                return _directions;
            }
        }
        public Direction SelectedDirection { get; set; }

        private int[] _roundPoints = { 10, 20, 30 };
        public int SelectedPoints { get; set; }
        public string GameName { get; set; }

        public int[] RoundPoints
        {
            get
            {
                return _roundPoints;
            }
        }

        public GameOptions()
        {
        }
    }
}
