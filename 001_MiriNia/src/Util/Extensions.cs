/*
 * Removes the first tile matching Color and Number by shifting later tiles left and zeroing the
 * last slot's Color, so the length stays fixed: removing b from [a, b, c] leaves [a, c, c with
 * Color 0].
 */
using GCSi.protocols.applications;

namespace MiriNia.Util
{
    public static class Extensions
    {
        public static bool Remove(this OkeyTasIdentifier[] istaka, OkeyTasIdentifier t)
        {
            for (int i = 0; i < istaka.Length; i++)
            {
                if (istaka[i].Color == t.Color && istaka[i].Number == t.Number)
                {
                    int j = i;
                    for (; j < istaka.Length - 1; j++)
                        istaka[j] = istaka[j + 1];
                    istaka[j].Color = 0;
                    return true;
                }
            }
            return false;
        }
    }
}
