using System;

namespace Telretor
{
  /// <summary>
  /// Times in whole seconds since 1970, as they are kept in Storage.
  /// </summary>
  public static class Times
  {
    public static int Now() {
      return (int) DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static int Minutes(int minutes) {
      return minutes * 60;
    }

    public static int Hours(int hours) {
      return hours * 3600;
    }

    /// <summary>
    /// The seconds part of the time left until timestamp; negative once it has passed.
    /// </summary>
    public static int SecondsLeft(int timestamp) {
      return (timestamp - Now()) % 60;
    }

    public static int MinutesLeft(int timestamp) {
      return (timestamp - Now()) / 60;
    }

    /// <summary>
    /// Two digits, so 5 minutes and 7 seconds show as "05" and "07".
    /// </summary>
    public static string Decorate(int value) {
      return value.ToString("00");
    }

    /// <summary>
    /// The time stored under key counts as 0 when it was never written, so this is true then.
    /// </summary>
    public static bool HoursElapsedSince(string key, int hours) {
      return Now() - Storage.GetInt(key) >= Hours(hours);
    }
  }
}
