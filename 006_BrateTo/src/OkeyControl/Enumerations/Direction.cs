/*
 * Four compass directions, in clockwise order starting from North.
 */
namespace BrateTo.OkeyControl.Enumerations
{
    public enum Direction
    {
        North,
        East,
        South,
        West
    }
}
