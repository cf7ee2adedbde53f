/*
 * Extensions that reorder a list in place, by shuffling every element or swapping two chosen
 * positions.
 */
using Telretor;
using System.Collections.Generic;

public static class List_Shuffle {

    public static void Shuffle<T>(this List<T> list)
    {
            var n = list.Count;
            // Walks n down from the last index, swapping slot n with a slot k drawn from 0..n;
            // with 3 items, slots 2 then 1 get swapped and n=1 stops the loop.
            while (n > 1)
            {
                int k = Math.Random(0, --n);
                T value = list[n];
                list[n] = list[k];
                list[k] = value;
            }
    }

    public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        // When indexB is out of range the list comes back unchanged; either way the same list is
        // returned so calls can be chained.
        if (indexB > -1 && indexB < list.Count)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;

        }
        return list;
    }
}
