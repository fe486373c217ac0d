/*
 * Counts how often each string occurs: the constructor tallies a list, Append adds one more
 * occurrence, and the query methods read the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriTia
{
  class SYTERIACountedSet
  {
    /// <summary>
    /// Maps each distinct string to how many times it was added; counts start at 1, so no stored
    /// value is zero.
    /// </summary>
    public Dictionary<string, int> contents { get; set; }

    public SYTERIACountedSet(List<string> list)
    {
      contents = new Dictionary<string, int>();
      foreach (string item in list)
      {
        if (contents.ContainsKey(item))
        {
          contents[item] = contents[item] + 1;
        }
        else
        {
          contents[item] = 1;
        }
      }
    }

    public void Append(string item)
    {
      if (contents.ContainsKey(item))
      {
        contents[item] = contents[item] + 1;
        return;
      }

      contents[item] = 1;
    }

    /// <summary>
    /// A missing key gives 0 rather than throwing; after adding "a" twice, CountForKey("b") is 0.
    /// </summary>
    public int CountForKey(string key)
    {
      if (contents.ContainsKey(key))
      {
        return contents[key];
      }
      return 0;
    }

    /// <summary>
    /// This is the number of distinct strings, not the sum of the counts: ["a","a","b"] gives 2.
    /// </summary>
    public int Count()
    {
      return contents.Count();
    }

    public List<string> AllKeys()
    {
      return contents.Keys.ToList();
    }
  }
}
