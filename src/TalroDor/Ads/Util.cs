/*
 * Shuffles any IList in place by Fisher-Yates, drawing indices from one shared System.Random.
 */
using System;
using System.Collections.Generic;

namespace TalroDor.Ads
{
    public static class Util
    {
        private static Random rng = new System.Random();

        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // k spans 0..n inclusive, so an element may stay put.
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
