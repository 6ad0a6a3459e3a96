/*
 * Produces random values without repeats: a shuffled run of integers, distinct two-decimal numbers
 * as strings, and a shuffled set of distinct doubles at hundredth steps of a range. Each method
 * makes its own Random, and the two IEnumerable methods are lazy iterators that build their lists
 * only when enumeration starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Horserace
{
    class RandomGenerator
    {
        public static IEnumerable<int> UniqueRandom(int minInclusive, int maxInclusive)
        {
            List<int> candidates = new List<int>();
            for (int i = minInclusive; i <= maxInclusive; i++)
            {
                candidates.Add(i);
            }

            Random rnd = new Random();
            while (candidates.Count > 0)
            {
                // Drawing an index and then removing it yields each value once, in random order.
                int index = rnd.Next(candidates.Count);
                yield return candidates[index];
                candidates.RemoveAt(index);
            }
        }

        public static List<string> UniqueRandomDoubleAsString(double min, double max, int numrankings)
        {
            Random rnd = new Random();
            List<string> candidates = new List<string>();

            while (candidates.Count < numrankings)
            {
                double rand = min + (rnd.NextDouble() * (max - min));
                // Truncating cuts toward zero, so 3.4567 becomes 3.45, not 3.46.
                rand = (Math.Truncate(rand * 100) / 100);
                string randString = string.Format("{0:0.00}", rand);
                // The separator becomes a dot even under cultures that format decimals with a
                // comma.
                randString = randString.Replace(',', '.');
                if (!candidates.Contains(randString))
                {
                    candidates.Add(randString);
                }

            }


            return candidates;
        }

        public static IEnumerable<double> UniqueRandom(double min, double max, int numrankings)
        {
            Random newrnd = new Random();

            List<double> prefixval = new List<double>();
            // numrankings must not exceed the 100 distinct two-decimal fractions, or drawing never ends.
            while (prefixval.Count < numrankings)
            {
                // The fraction is one of 0.00 to 0.99; with min 1 and max 3, 0.25 gives 1.5.
                double newnumber = Math.Truncate(newrnd.NextDouble() * 100) / 100;
                double candidate = min + (newnumber * (max - min));
                if (!prefixval.Contains(candidate))
                {
                    prefixval.Add(candidate);
                }
            }

            Random rnd = new Random();
            while (prefixval.Count > 0)
            {
                int index = rnd.Next(prefixval.Count);
                yield return prefixval[index];
                prefixval.RemoveAt(index);
            }
        }
    }
}
