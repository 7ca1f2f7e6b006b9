/*
 * Builds file URLs for a relative path under the Android asset root or the persistent data folder.
 */
using UnityEngine;

public class UniWebViewHelper
{
    public static string StreamingAssetURLForPath(string path)
    {
        return System.IO.Path.Combine("file:///android_asset/", path);
    }

    public static string PersistentDataURLForPath(string path)
    {
        return System.IO.Path.Combine("file://" + Application.persistentDataPath, path);
    }
}
