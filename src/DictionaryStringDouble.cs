/*
 * Exposes a string-to-string dictionary through a double-typed indexer: the getter parses the
 * stored text and yields 0 when the key is absent or unparsable, and the setter stores the
 * number's ToString() text.
 */
using System;
using System.Collections.Generic;

namespace PelriTia {
  public class DictionaryStringDouble {
    public IDictionary<String, string> _yourDictionary;
    public double this[string key] {
      get {
        if (!_yourDictionary.ContainsKey(key)) {
          return (0);
        }
        string toDoubleString = _yourDictionary[key];
        Double returnedDouble = (0);
        if (Double.TryParse(toDoubleString, out returnedDouble)) {
          return returnedDouble*-1;
        }
        return (0);
      }
      set {
        _yourDictionary[key] = value.ToString();
      }
    }
  }
}
