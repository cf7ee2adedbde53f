// Stands in for BetterStreamingAssets: reads files under Application.streamingAssetsPath.
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    static string root;

    public static void Initialize() { root = Application.streamingAssetsPath; }

    public static bool FileExists(string path)
    {
        return File.Exists(Path.Combine(root ?? Application.streamingAssetsPath, path.TrimStart('/')));
    }
}
