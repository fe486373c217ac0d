using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PelriTia
{
  /// <summary>
  /// String helpers for report values: XPath literals, the report's True/False and list
  /// notations, dates, numbers and the text cuts the generators make.
  /// </summary>
  public static class StringExtension
  {
    /// <summary>
    /// The string as an XPath literal, quotes included: 'O''Hara' can't be written in XPath 1.0,
    /// so a string with both kinds of quote becomes a concat() of its pieces.
    /// </summary>
    public static string sanitizedXPath(this string text)
    {
      text = text ?? "";
      if (!text.Contains("'")) return "'" + text + "'";
      if (!text.Contains("\"")) return "\"" + text + "\"";
      return "concat('" + text.Replace("'", "', \"'\", '") + "')";
    }

    /// <summary>The string for use inside an XPath literal in single quotes, which can't hold one.</summary>
    public static string cleanForXPath(this string text)
    {
      return (text ?? "").Replace("'", "");
    }

    public static string joinWithSeparator(this List<string> items, string separator)
    {
      return string.Join(separator, items);
    }

    /// <summary>The text on one line: each line break becomes a space.</summary>
    public static string returnlessString(this string text)
    {
      return (text ?? "").Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
    }

    /// <summary>
    /// Reads a date as the program stores it (M/d/yyyy, en-US) or as the licence server sends it
    /// (yyyy-MM-dd, with or without a time); text that is no date gives DateTime.MinValue.
    /// </summary>
    public static DateTime dateStringToNSDate(this string text)
    {
      DateTime result;
      if (DateTime.TryParse(text, new CultureInfo("en-US"), DateTimeStyles.None, out result)) return result.Date;
      return DateTime.MinValue;
    }

    public static bool fmpTrueFalseToBoolean(this string text)
    {
      return text == "True";
    }

    public static string fmpTrueFalseInverted(this string text)
    {
      switch (text)
      {
        case "True": return "False";
        case "False": return "True";
        default: return text;
      }
    }

    /// <summary>"createEditDelete" reads "Create Edit Delete".</summary>
    public static string camelCaseToWords(this string text)
    {
      if (string.IsNullOrEmpty(text)) return "";
      string words = Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])", " ");
      return char.ToUpper(words[0]) + words.Substring(1);
    }

    /// <summary>The number the text holds, read the same on every locale; 0 when it holds none.</summary>
    public static double castToDouble(this string text)
    {
      double result;
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
    }

    public static string[] componentsSeparatedByString(this string text, string separator)
    {
      return (text ?? "").Split(new string[] { separator }, StringSplitOptions.None);
    }

    /// <summary>A list the report writes as "a;b;c" reads "a; b; c".</summary>
    public static string fmpSemicolonSpace(this string text)
    {
      return Regex.Replace(text ?? "", ";\\s*", "; ");
    }

    /// <summary>
    /// Makes a text safe for JSON that the views splice into a single-quoted script string, where
    /// quotes, backslashes and line breaks would end it: they become look-alike characters.
    /// </summary>
    public static string encodeForSafeJSON(this string text)
    {
      return (text ?? "").Replace("\\", "⧵").Replace("\"", "＂").Replace("'", "’").Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
    }

    /// <summary>The text between the first "from" and the "to" after it; "" when either is missing.</summary>
    public static string scanString(this string text, string from, string to)
    {
      return slice(text, from, to) ?? "";
    }

    /// <summary>The text between the first start and the end after it; null when either is missing.</summary>
    public static string slice(this string text, string start, string end)
    {
      int startIndex = (text ?? "").IndexOf(start, StringComparison.Ordinal);
      if (startIndex < 0) return null;
      startIndex += start.Length;
      int endIndex = text.IndexOf(end, startIndex, StringComparison.Ordinal);
      if (endIndex < 0) return null;
      return text.Substring(startIndex, endIndex - startIndex);
    }

    /// <summary>Removes every opening delimiter, through its closing one (or the end of the text).</summary>
    public static string removeTextBetweenDelimiters(this string text, string open, string close)
    {
      string result = text ?? "";
      int startIndex = result.IndexOf(open, StringComparison.Ordinal);
      while (startIndex >= 0)
      {
        int endIndex = result.IndexOf(close, startIndex + open.Length, StringComparison.Ordinal);
        result = endIndex < 0 ? result.Substring(0, startIndex) : result.Remove(startIndex, endIndex + close.Length - startIndex);
        startIndex = result.IndexOf(open, startIndex, StringComparison.Ordinal);
      }
      return result;
    }

    /// <summary>"2.1" reads as version 2.1; text that is no version reads as 0.0.</summary>
    public static Version toVersion(this string text)
    {
      Version result;
      string versionText = (text ?? "").Trim();
      if (!versionText.Contains(".")) versionText += ".0";
      return Version.TryParse(versionText, out result) ? result : new Version(0, 0);
    }

    /// <summary>Whether a custom style's CSS styles a layout part, which no layout object names.</summary>
    public static bool cssContainsPartNode(this string css)
    {
      return Regex.IsMatch(css ?? "", "(^|[\\s,}])part[\\s.:{]");
    }
  }
}
