using System;
using System.Collections.Generic;

public static class Utils
{
    /// <summary>
    /// The item with the largest key; the first of equals; default when there is none.
    /// </summary>
    public static T FindMax<T>(IEnumerable<T> items, Func<T, int> selector)
    {
        T best = default(T);
        bool found = false;
        int bestKey = 0;
        foreach (var item in items)
        {
            int key = selector(item);
            if (!found || key > bestKey)
            {
                best = item;
                bestKey = key;
                found = true;
            }
        }
        return best;
    }
}
