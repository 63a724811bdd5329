/*
 * A plain list of objects; GetPieceGroups fills one for each run of adjacent rack pieces.
 */
using System;
using System.Collections.Generic;

namespace BrateTo.OkeyControl.Table
{
    public class PieceGroup : List<Object>
    {
        public PieceGroup() : base() {}
    }
}
