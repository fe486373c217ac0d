/*
 * Orders strings by their numeric value in either direction, for sorts that use IComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;

namespace PelriTia
{
  public class TextToNumberComparer : IComparer, IComparer<string>
  {

    private bool _direction = true;

    public TextToNumberComparer()
    {
      _direction = true;
    }

    public TextToNumberComparer(bool direction)
    {
      _direction = direction;
    }

    /// <summary>
    /// Text that does not parse becomes 0 under the current culture, so "abc" equals "0". For
    /// example, "10" versus "9" gives 1, where an ordinal string comparison would put "10" first.
    /// When _direction is false, the sign is flipped.
    /// </summary>
    public int Compare(string x, string y)
    {
      string xt = x;
      string yt = y;
      Trace.WriteLine("TextToNumberComparer-Compare - " + x + " vs " + y);
      double xNumber = 0;
      double yNumber = 0;
      double.TryParse(xt, out xNumber);
      double.TryParse(yt, out yNumber);
      return xNumber.CompareTo(yNumber) * (_direction ? 1 : -1);
    }

    /// <summary>
    /// Nulls are treated as "" and so count as 0. The cast means that any value that is not null
    /// must already be a string.
    /// </summary>
    public int Compare(object x, object y)
    {
      string xt = "";
      string yt = "";
      if (x != null) xt = (string)x;
      if (y != null) yt = (string)y;
      Trace.WriteLine(string.Format("TextToNumberComparer-Compare - {0} vs {1}", x, y));
      double xNumber = 0;
      double yNumber = 0;
      double.TryParse(xt, out xNumber);
      double.TryParse(yt, out yNumber);
      var retValue = xNumber.CompareTo(yNumber) * (_direction ? 1 : -1);
      return retValue;
    }
  }
}
