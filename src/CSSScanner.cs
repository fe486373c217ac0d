using System.Text.RegularExpressions;

namespace PelriTia
{
  /// <summary>Counts what a layout object's local CSS overrides.</summary>
  public static class CSSScanner
  {
    /// <summary>The number of property declarations ("name: value") in the CSS text.</summary>
    public static int countCSSPropertiesInString(string css)
    {
      string withoutComments = Regex.Replace(css ?? "", @"/\*.*?\*/", "", RegexOptions.Singleline);
      return Regex.Matches(withoutComments, @"(?<=[{;]\s*)[-a-zA-Z]+\s*:", RegexOptions.Multiline).Count;
    }
  }
}
