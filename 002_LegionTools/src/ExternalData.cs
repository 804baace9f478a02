using System.IO;
using UnityEngine;

/// <summary>
/// Reads files shipped under StreamingAssets, by their path inside that folder.
/// </summary>
public static class ExternalData
{
    /// <summary>
    /// Starts reading the file; yield the WWW, then read its text. A plain folder path gets
    /// "file://", as WWW needs; Android's path is already a URL.
    /// </summary>
    public static WWW LoadAsyncWWW(string path)
    {
        string url = Application.streamingAssetsPath + "/" + path;
        if (!url.Contains("://"))
        {
            url = "file://" + url;
        }
        return new WWW(url);
    }

    public static string LoadTextFromExternalData(string path)
    {
        return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, path));
    }
}
