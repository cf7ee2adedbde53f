/*
 * Wraps Unity's PlayerPrefs for ints and booleans. A missing key reads as 0, so GetBool is false
 * for it and true only for a stored 1; Save writes pending changes to disk.
 */
using UnityEngine;

namespace Telretor
{
  /// <summary>
  /// Saved values over PlayerPrefs. Booleans are kept as the ints 1 and 0.
  /// </summary>
  public static class Storage
  {
    public static int GetInt(string key) {
      return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value) {
      PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key) {
      return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetBool(string key, bool value) {
      PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool HasKey(string key) {
      return PlayerPrefs.HasKey(key);
    }

    public static void Save() {
      PlayerPrefs.Save();
    }
  }
}
