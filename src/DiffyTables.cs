using System.Collections.Generic;

namespace PelriTia
{
  /// <summary>
  /// One line of a step diff: a Deletion names a line of the original list by its idx, an
  /// Insertion a line of the modified list.
  /// </summary>
  public class DiffStepString
  {
    public AlignmentDiffChangeType type;
    public int idx;
  }

  /// <summary>Line diff of two string lists over their longest common subsequence.</summary>
  public class DiffyTables
  {
    /// <summary>
    /// Lines outside the longest common subsequence, in list order: Deletions index original,
    /// Insertions index modified; at the same place a Deletion comes before an Insertion. Equal
    /// lists give an empty list. Example: [a, b, c] to [a, x, c] gives Deletion 1 and Insertion 1.
    /// </summary>
    public List<DiffStepString> diff(List<string> original, List<string> modified)
    {
      List<DiffStepString> result = new List<DiffStepString>();

      // A common head and tail are part of every longest common subsequence, so only the middle
      // needs the table.
      int start = 0;
      while (start < original.Count && start < modified.Count && original[start] == modified[start])
      {
        start++;
      }
      int endOriginal = original.Count;
      int endModified = modified.Count;
      while (endOriginal > start && endModified > start && original[endOriginal - 1] == modified[endModified - 1])
      {
        endOriginal--;
        endModified--;
      }

      // lcs[i, j] is the length of the longest common subsequence of original[start + i ..] and
      // modified[start + j ..].
      int n = endOriginal - start;
      int m = endModified - start;
      int[,] lcs = new int[n + 1, m + 1];
      for (int i = n - 1; i >= 0; i--)
      {
        for (int j = m - 1; j >= 0; j--)
        {
          if (original[start + i] == modified[start + j])
          {
            lcs[i, j] = lcs[i + 1, j + 1] + 1;
          }
          else
          {
            lcs[i, j] = System.Math.Max(lcs[i + 1, j], lcs[i, j + 1]);
          }
        }
      }

      int a = 0;
      int b = 0;
      while (a < n || b < m)
      {
        if (a < n && b < m && original[start + a] == modified[start + b])
        {
          a++;
          b++;
        }
        else if (b == m || (a < n && lcs[a + 1, b] >= lcs[a, b + 1]))
        {
          result.Add(new DiffStepString { type = AlignmentDiffChangeType.Deletion, idx = start + a });
          a++;
        }
        else
        {
          result.Add(new DiffStepString { type = AlignmentDiffChangeType.Insertion, idx = start + b });
          b++;
        }
      }

      return result;
    }
  }
}
