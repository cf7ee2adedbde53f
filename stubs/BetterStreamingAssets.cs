// Stands in for BetterStreamingAssets: reads files under Application.streamingAssetsPath.
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    public static bool FileExists(string path)
    {
        return File.Exists(Path.Combine(Application.streamingAssetsPath, path.TrimStart('/')));
    }
}
