using BrateTo.OkeyControl.Enumerations;

namespace GBusinessLibrary.Okey.Model
{
    /// <summary>
    /// A tile. Number is held as text (1 to 13), as the rules parse it.
    /// </summary>
    public class Piece
    {
        public TasColor Color { get; set; }

        public string Number { get; set; }
    }
}
