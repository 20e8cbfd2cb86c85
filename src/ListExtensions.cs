/*
 * List helpers: an in-place swap of two indexes that returns the same list for chaining, and a
 * debug-style join of all elements into one string.
 */
using System.Collections.Generic;
using System.Text;

public static class ListExtensions
{
    public static IList<T> Swap<T>(this IList<T> list, int source, int target)
    {
        var tmp = list[target];
        list[target] = list[source];
        list[source] = tmp;

        return list;
    }

    public static string JoinToString<T>(this IList<T> list)
    {
        var stb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            // Every element, the last included, is followed by ", ", so [1, 2] gives "1, 2, " and
            // an empty list gives an empty string.
            stb.Append(list[i]).Append(", ");
        }

        return stb.ToString();
    }
}
