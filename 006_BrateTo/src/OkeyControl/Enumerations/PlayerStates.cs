/*
 * Player status values; Empty is 0 and the other four are 1 to 4.
 */
namespace BrateTo.OkeyControl.Enumerations
{
    public enum PlayerStates
    {
        Playing = 1,
        Ready = 2,
        Busy = 3,
        TurnTime = 4,
        Empty = 0
    }
}
