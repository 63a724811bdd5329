/*
 * Kinds of piece stack, numbered 0 to 4, with None as 0.
 */
namespace BrateTo.OkeyControl.Table
{
    public enum PieceStackType
    {
        None = 0,
        Orta = 1,
        Left = 2,
        Right = 3,
        Bitilen = 4
    }
}
