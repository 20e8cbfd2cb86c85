/*
 * Converts a DateTime to seconds since the Unix epoch after converting it to UTC; 1970-01-02 00:00
 * UTC gives 86400.
 */
using System;

namespace Main.Common
{
  public static class DateTimeExtension
  {
    public static double ToUnixTimeSec(this DateTime me)
    {
      var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      var elapsed = me.ToUniversalTime().Subtract(epoch);
      return elapsed.TotalSeconds;
    }
  }
}
