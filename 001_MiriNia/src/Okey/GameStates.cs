/*
 * Lifecycle states of a table; GameState reports them cast to int.
 */
using GCSi.protocols.applications;

namespace MiriNia.Okey
{
    public enum GameStates { Playing, Suspended, RoundEnded, GameEnded}

}
