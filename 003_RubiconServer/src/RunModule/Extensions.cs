/*
 * Adds a helper that appends one value a given number of times to a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    internal static class Extensions
    {
        public static void AddRepeated<T>(this List<T> source, int count, T value)
        {
            if (source == null)
                throw new ArgumentNullException();
            // A count of 0 adds nothing; a negative count makes Enumerable.Repeat throw.
            source.AddRange(Enumerable.Repeat(value, count));
        }
    }
}
