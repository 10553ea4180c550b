/*
 * Finds where a sequence first appears as a contiguous run inside a list, returning the start
 * index or -1 when there is no such run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PM1703MO1BTWorkerLibrary.Extensions
{
    public static class ListExtensions
    {
        public static int FindIndexByRange<TSource>(this List<TSource> source, IEnumerable<TSource> rangeForFinding)
        {
            // The range must hold at least one element, because ElementAt(0) throws on an empty
            // one.
            var firstElement = rangeForFinding.ElementAt(0);

            // Collects every position that holds the first element; each position is then tried in
            // ascending order as a candidate start.
            var arrIndexesFirstElement = source.Select((p, i) => Object.Equals(p, firstElement) ? i : -1)
                .Where(p=> (p != -1)).ToList();;

            foreach (var indexFirstElement in  arrIndexesFirstElement)
            {
                var i = indexFirstElement;

                var foundEntireCombination = true;
                for (var j = 1; j < rangeForFinding.Count() && foundEntireCombination; j++)
                {
                    // IndexOf searches from the next position, and the candidate survives only if
                    // the element is found exactly there. E.g. source [5,7,5,8] and range [5,8]:
                    // start 0 finds 8 at index 3, not 1, and fails; start 2 finds 8 at 3 and
                    // returns 2.
                    var k = source.IndexOf(rangeForFinding.ElementAt(j), i = i + 1);
                    foundEntireCombination &= (i == k);
                }
                if (foundEntireCombination)
                    return indexFirstElement;
            }

            return - 1; 
        }
    }
}
