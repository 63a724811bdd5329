using System;

namespace GCSi.protocols.applications
{
    /// <summary>
    /// The seat that opens the round, the seat whose turn it is, the points each player starts
    /// with, the creator's seat and the table's name.
    /// </summary>
    public class OkeyOptionsIdentifier
    {
        public int RoundTurn { get; set; }
        public int TurnSide { get; set; }
        public int GamePoints { get; set; }
        public int OwnerSide { get; set; }
        public String Name { get; set; }
    }
}
