using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PelriTia
{
  /// <summary>Collection helpers the query and report code shares.</summary>
  public static class ListExtension
  {
    /// <summary>Appends the other list's items in place and returns the list, so it serves as a statement or a value.</summary>
    public static List<T> Merge<T>(this List<T> list, List<T> other)
    {
      if (other != null) list.AddRange(other);
      return list;
    }

    /// <summary>Appends the other collection's items in place and returns the collection.</summary>
    public static ObservableCollection<T> Merge<T>(this ObservableCollection<T> list, ObservableCollection<T> other)
    {
      if (other != null)
      {
        foreach (T item in other.ToList()) list.Add(item);
      }
      return list;
    }

    public static IEnumerable<T> FastReverse<T>(this List<T> list)
    {
      for (int i = list.Count - 1; i >= 0; i--) yield return list[i];
    }

    /// <summary>Copies the other dictionary's entries into this one, in place, its values winning; returns this one.</summary>
    public static Dictionary<string, T> union<T>(this Dictionary<string, T> target, Dictionary<string, T> source)
    {
      if (source != null)
      {
        foreach (KeyValuePair<string, T> entry in source) target[entry.Key] = entry.Value;
      }
      return target;
    }
  }
}
