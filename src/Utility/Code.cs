/*
 * Static helpers swap two variables, join several arrays, lists or sequences into one new
 * collection in argument order, and draw normally distributed numbers from Unity's random
 * generator.
 */
namespace Utility
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using UnityEngine.SceneManagement;

  public static class Code
  {
    public static void Swap<T>(ref T a, ref T b) {
      T t = a;
      a = b;
      b = t;
    }

    public static T[] SumArray<T>(params T[][] arrays)
    {
      var list = new List<T>();
      foreach (var e in arrays) { foreach (var ee in e) list.Add(ee); }
      return list.ToArray();
    }

    public static List<T> SumList<T>(params List<T>[] lists)
    {
      var result = new List<T>();

      foreach (var list in lists)
        foreach (var item in list) result.Add(item);

      return result;
    }

    /// <summary>
    /// Each sequence is copied with ToList and the copies are joined by SumList.
    /// </summary>
    public static List<T> SumEnumerableToList<T>(params IEnumerable<T>[] enums)
    {
      var lists = new List<List<T>>();

      foreach (var enumerable in enums)
        lists.Add(enumerable.ToList());

      return Utility.Code.SumList(lists.ToArray());
    }

    public static double GetGaussianRandom(double mu = 0, double sigma = 1, bool getCos = true)
    {
      if (getCos) {
        double rand1 = 0;
        // Zero is redrawn because Math.Log(0) is negative infinity.
        while (rand1 == 0) { rand1 = UnityEngine.Random.value; }
      
        double rand2 = UnityEngine.Random.value;
        double result = Math.Sqrt(-2 * Math.Log(rand1)) * Math.Cos(Math.PI * 2 * rand2);
        result = result * sigma + mu;
        return result;
      } else {
        return 0;
      }
    }
  }
}
