using System.Collections.Generic;
using BrateTo.OkeyControl.Table;

namespace BrateTo.Common
{
    /// <summary>
    /// A request to finish: the rack's groups, and the piece dropped to finish (the request's
    /// data).
    /// </summary>
    public class WinRequestEventArgs : RequestEventArgs
    {
        public List<PieceGroup> Groups { get; set; }

        public object Piece { get; set; }

        public WinRequestEventArgs(RequestEventArgs args)
        {
            Data = args.Data;
            Piece = args.Data;
        }
    }
}
