/*
 * Extension that picks one list element at an index drawn by Math.Random.
 */
using Telretor;
using System.Collections.Generic;

public static class List_Random {

    public static T Random<T>(this List<T> list)
    {
            return list[Math.Random(0, list.Count - 1)];
    }
}
