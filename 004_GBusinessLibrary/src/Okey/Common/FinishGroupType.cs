/*
 * Kinds of tile group, such as same colour increasing or same number.
 */
namespace GBusinessLibrary.Okey.Common
{
    public enum FinishGroupType
    {
        UNKNOWN,
        SAMECOLORINCREASING,
        SAMECOLORDECREASING,
        SAMENUMBER,
        CANDIVIDE,
    }
}
