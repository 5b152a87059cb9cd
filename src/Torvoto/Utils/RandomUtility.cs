/*
 * Shuffles any list in place with a Fisher–Yates pass, using one shared System.Random created when
 * the class is loaded.
 */
using System.Collections.Generic;
using System;

namespace Torvoto.Utils {
    public static class RandomUtility {
        public static void Shuffle<T>(IList<T> deck) {
            for (var i = deck.Count -1; i > 0; i--)
            {
                // Next(i + 1) gives a value from 0 to i, so element i may stay where it is; at i =
                // 0 no swap is needed and the loop ends.
                var rnd = r.Next(i + 1);
 
                var value = deck[i];
                deck[i] = deck[rnd];
                deck[rnd] = value;
            }
        }

        private static Random r = new Random();
    }
}
