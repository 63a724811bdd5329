/*
 * Where a piece sits: one of four sides, the center, or Fake.
 */
namespace BrateTo.OkeyControl.Enumerations
{
    public enum PieceLocation {
        Top,
        Left,
        Bottom,
        Right,
        Center,
        Fake
    }
}
