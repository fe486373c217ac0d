/*
 * Extension methods that compare two dates by calendar day only, dropping the time of day, plus an
 * addDays alias for DateTime.AddDays.
 */
using System;

namespace PelriTia
{
  /// <summary>Whole-day comparisons of dates, as the registration rows are kept.</summary>
  public static class DateTimeExtension
  {
    public static DateTime addDays(this DateTime date, int days)
    {
      return date.AddDays(days);
    }

    public static bool isGreaterThanDate(this DateTime date, DateTime other)
    {
      // Example: 3/5 at 23:00 is not greater than 3/5 at 01:00, since both drop to midnight.
      return date.Date > other.Date;
    }

    public static bool isGreaterThanOrEqualToDate(this DateTime date, DateTime other)
    {
      return date.Date >= other.Date;
    }

    public static bool isLessThanOrEqualToDate(this DateTime date, DateTime other)
    {
      return date.Date <= other.Date;
    }
  }
}
