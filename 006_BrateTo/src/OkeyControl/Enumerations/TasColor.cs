/*
 * Piece colors; after Okey (3), Yellow through Red implicitly take 4 to 7.
 */
namespace BrateTo.OkeyControl.Enumerations
{
    public enum TasColor
    {
        None = 0,
        Back = 1,
        Fake = 2,
        Okey = 3,
        Yellow,
        Blue,
        Green,
        Red
    }
}
