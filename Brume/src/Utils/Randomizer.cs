/*
 * Scales one shared Random's draw in [0, 1) linearly onto the span from min to max.
 */
using System;

namespace Brume.Utils
{
    public static class Randomizer
    {
        private static readonly Random random = new Random();

        public static float GetRandomFloat(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
