/*
 * Appends default values until the list reaches length; longer lists are left unchanged.
 */
using System.Collections.Generic;

namespace GarnoNex.Utils;

public static class CollectionUtils
{
    public static void PadToLength<T>(this List<T> list, uint length)
    {
        while (list.Count < length)
        {
            list.Add(default!);
        }
    }
}
