/*
 * Outcome codes for Okey actions, with NULL as the zero default.
 */
namespace GBusinessLibrary.Okey.Common
{
    public enum OkeyResult
    {
        NULL = 0,
        SUCCESS = 1,
        FAIL = 2,
        NOT_YOUR_TURN = 3,
        ALLOW = 4,
        DENY = 5,
    }
}
