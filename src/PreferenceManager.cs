/*
 * Keeps the user's settings as strings in one lazily loaded dictionary, read from a text file of
 * key=value lines. Typed properties read a key with a default and write its string form, and
 * nothing reaches the disk until save is called. prepFunctionPreferences turns the flag settings
 * and the two comma lists into the function names to flag, keyed by PrefKey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriTia
{
  /// <summary>
  /// The user's settings, kept as "key=value" lines in Preferences.txt under the user's
  /// application data folder. They are read on first use; the Preferences window edits and saves
  /// them.
  /// </summary>
  public static class PreferenceManager
  {
    /// <summary>
    /// load reads this path only once, while save writes to whatever it holds at the time.
    /// </summary>
    public static string preferencesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PelriTia", "Preferences.txt");

    /// <summary>
    /// Null until the first read or write; from then on it holds every setting, and the file is not
    /// read again.
    /// </summary>
    private static Dictionary<string, string> values;
    /// <summary>
    /// Serializes read and write, including the first load either of them triggers.
    /// </summary>
    private static readonly object valuesLock = new object();

    /// <summary>The function names each enabled flag looks for, as prepFunctionPreferences last prepared them.</summary>
    public static Dictionary<PrefKey, List<string>> preferencesPreppedAdditionalFunctionsToFlag = new Dictionary<PrefKey, List<string>>();

    /// <summary>
    /// A bool reads true only when the stored text is exactly "True"; write stores bool.ToString(),
    /// giving "True" or "False", so saved values round-trip. The default applies only when the key
    /// is absent.
    /// </summary>
    public static bool sortAlmostAll { get { return read("sortAlmostAll", "True") == "True"; } set { write("sortAlmostAll", value); } }
    public static bool sortLayouts { get { return read("sortLayouts", "True") == "True"; } set { write("sortLayouts", value); } }
    public static bool sortScripts { get { return read("sortScripts", "True") == "True"; } set { write("sortScripts", value); } }
    public static bool checkAutoRunReportCard { get { return read("checkAutoRunReportCard", "False") == "True"; } set { write("checkAutoRunReportCard", value); } }
    /// <summary>"Outline Style" shows the tree beside the results; "Results Only" hides it.</summary>
    public static string hierarchyDisplay { get { return read("hierarchyDisplay", "Outline Style"); } set { write("hierarchyDisplay", value); } }

    /// <summary>
    /// The four built-in flags default to on; each one enabled adds its single function name in
    /// prepFunctionPreferences.
    /// </summary>
    public static bool flagGetScriptResult { get { return read("flagGetScriptResult", "True") == "True"; } set { write("flagGetScriptResult", value); } }
    public static bool flagGetScriptParameter { get { return read("flagGetScriptParameter", "True") == "True"; } set { write("flagGetScriptParameter", value); } }
    public static bool flagExecuteSQL { get { return read("flagExecuteSQL", "True") == "True"; } set { write("flagExecuteSQL", value); } }
    public static bool flagEvaluate { get { return read("flagEvaluate", "True") == "True"; } set { write("flagEvaluate", value); } }
    /// <summary>Function names the user flags, separated by commas.</summary>
    public static string userDefinedFunctions1 { get { return read("userDefinedFunctions1", ""); } set { write("userDefinedFunctions1", value); } }
    public static string userDefinedFunctions2 { get { return read("userDefinedFunctions2", ""); } set { write("userDefinedFunctions2", value); } }

    /// <summary>Prepares, for each enabled flag, the function names that the calculations are searched for.</summary>
    public static void prepFunctionPreferences()
    {
      // Built in a fresh dictionary and swapped in at the end, so a flag now off leaves no entry
      // from an earlier run.
      var prepped = new Dictionary<PrefKey, List<string>>();
      if (flagGetScriptResult) prepped[PrefKey.GetScriptResult] = new List<string>() { "ScriptResult" };
      if (flagGetScriptParameter) prepped[PrefKey.GetScriptParameter] = new List<string>() { "ScriptParameter" };
      if (flagExecuteSQL) prepped[PrefKey.ExecuteSQL] = new List<string>() { "ExecuteSQL" };
      if (flagEvaluate) prepped[PrefKey.Evaluate] = new List<string>() { "Evaluate" };
      List<string> userList1 = functionNames(userDefinedFunctions1);
      List<string> userList2 = functionNames(userDefinedFunctions2);
      // A list that trims to nothing gets no entry: " ExecuteSQL, ,Foo " gives ExecuteSQL and Foo,
      // while "" gives an empty list.
      if (userList1.Count > 0) prepped[PrefKey.UserDefined1] = userList1;
      if (userList2.Count > 0) prepped[PrefKey.UserDefined2] = userList2;
      preferencesPreppedAdditionalFunctionsToFlag = prepped;
    }

    public static void save()
    {
      Directory.CreateDirectory(Path.GetDirectoryName(preferencesPath));
      // Writes every entry held, including keys no property names, replacing the whole file.
      File.WriteAllLines(preferencesPath, load().Select(entry => entry.Key + "=" + entry.Value));
    }

    private static List<string> functionNames(string text)
    {
      return text.Split(',').Select(name => name.Trim()).Where(name => name != "").ToList();
    }

    private static Dictionary<string, string> load()
    {
      if (values == null)
      {
        values = new Dictionary<string, string>();
        if (File.Exists(preferencesPath))
        {
          foreach (string line in File.ReadAllLines(preferencesPath).Where(line => line.Contains("=")))
          {
            // The key is the text before the first '=' and the value all after it, so "a=b=c"
            // stores b=c under a; a repeated key keeps its last line, and lines without '=' are
            // skipped.
            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
          }
        }
      }
      return values;
    }

    private static string read(string key, string defaultValue)
    {
      lock (valuesLock)
      {
        string value;
        return load().TryGetValue(key, out value) ? value : defaultValue;
      }
    }

    private static void write(string key, object value)
    {
      lock (valuesLock)
      {
        load()[key] = value.ToString();
      }
    }
  }
}
