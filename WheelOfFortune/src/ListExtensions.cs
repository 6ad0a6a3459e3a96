using System;
using System.Collections.Generic;

namespace WheelOfFortune
{
  internal static class ListExtensions
  {
    private static readonly Random _random = new Random();

    /// <summary>Puts the list's items in a random order, in place (Fisher-Yates).</summary>
    public static void AsRandom<T>(this IList<T> list)
    {
      for (int i = list.Count - 1; i > 0; i--)
      {
        int j = _random.Next(i + 1);
        T item = list[i];
        list[i] = list[j];
        list[j] = item;
      }
    }
  }
}
