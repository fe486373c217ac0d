using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PelriTia
{
  /// <summary>Finds the variables ($name and $$name) that a calculation's text refers to.</summary>
  public static class FMPVariableScanner
  {
    private static readonly Regex variablePattern = new Regex(@"\${1,2}[\p{L}\p{N}_.~]+");

    /// <summary>Each variable reference in the text, prefix included, in the order they stand.</summary>
    public static List<string> locateFMPVariableReferences(string text)
    {
      return variablePattern.Matches(text ?? "").Cast<Match>().Select(match => match.Value).ToList();
    }

    /// <summary>
    /// The calculation without its quoted text and its comments (/* */ and // to the end of the
    /// line), so that only what it evaluates is scanned.
    /// </summary>
    public static string fmpDeStringAndDeComment(string text)
    {
      text = text ?? "";
      var result = new StringBuilder();
      int i = 0;
      while (i < text.Length)
      {
        if (text[i] == '"')
        {
          int end = text.IndexOf('"', i + 1);
          i = end < 0 ? text.Length : end + 1;
          result.Append(' ');
        }
        else if (string.CompareOrdinal(text, i, "/*", 0, 2) == 0)
        {
          int end = text.IndexOf("*/", i + 2, System.StringComparison.Ordinal);
          i = end < 0 ? text.Length : end + 2;
          result.Append(' ');
        }
        else if (string.CompareOrdinal(text, i, "//", 0, 2) == 0)
        {
          int end = text.IndexOfAny(new[] { '\r', '\n', '¶' }, i + 2);
          i = end < 0 ? text.Length : end;
        }
        else
        {
          result.Append(text[i]);
          i++;
        }
      }
      return result.ToString();
    }
  }
}
