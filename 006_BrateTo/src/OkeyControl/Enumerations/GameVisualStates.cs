/*
 * String constants naming visual state groups and the states inside them. They cover seat
 * occupancy (empty or taken) and player status (busy, ready, playing or turn time).
 */
namespace BrateTo.OkeyControl.Enumerations
{
    public static class GameVisualStates
    {
        public const string GroupSeatControl = "SeatControlStates";
        public const string GroupSeatStates = "SeatStates";
        public const string StateEmpty = "StateEmpty";
        public const string StateTaken = "StateTaken";

        public const string GroupPlayerStates = "PlayerStates";
        public const string StateBusy = "StateBusy";
        public const string StateReady = "StateReady";
        public const string StatePlaying = "StatePlaying";
        public const string StateTurnTime = "StateTurnTime";
    }
}
