/*
 * Joins strings with a separator, a space by default, and gives an empty string for an empty list;
 * {"a","b"} gives "a b".
 */
using System.Collections.Generic;

public static class ListUtil {

    public static string Collapse(this List<string> list, string separator = " ") {
        if (list.Count == 0)
        {
            return string.Empty;
        }

        string str = string.Empty;

        for (int i = 0; i < list.Count - 1; i++)
        {
            str += list[i] + separator;
        }
        // The last item is added on its own, so no separator trails.
        str += list[list.Count - 1];

        return str;
    }

}
