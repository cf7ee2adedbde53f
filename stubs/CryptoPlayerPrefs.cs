// Stands in for CryptoPlayerPrefs (encrypted PlayerPrefs): a store of its own, empty at first; it encrypts nothing.
using System.Collections.Generic;

public static class CryptoPlayerPrefs
{
    static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

    public static bool HasKey(string key) { return ints.ContainsKey(key); }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return ints.TryGetValue(key, out int value) ? value : defaultValue;
    }

    public static void DeleteAll() { ints.Clear(); }
}
