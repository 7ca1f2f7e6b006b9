// Stands in for NativeGallery (the device photo gallery): the gallery is a folder under
// Application.persistentDataPath; picking an image answers with the file the user names to the host
// (Host.FileAnswer, as to a file dialog), else with the newest file in the gallery.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;

public static class NativeGallery
{
    public enum Permission { Denied, Granted }

    public delegate void MediaPickCallback(string path);

    public static string GalleryFolder => Path.Combine(Application.persistentDataPath, "Gallery");

    /// <summary>
    /// Calls back at once, with null when no file is named and the gallery is empty (as when the user cancels).
    /// </summary>
    public static Permission GetImageFromGallery(MediaPickCallback callback, string title, string mime, int maxSize)
    {
        var folder = new DirectoryInfo(GalleryFolder);
        var newest = folder.Exists ? folder.EnumerateFiles("*", SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault() : null;
        callback(Host.TakeFileAnswer() ?? newest?.FullName);
        return Permission.Granted;
    }

    /// <summary>
    /// Null when the file is not an image. The image keeps its size.
    /// </summary>
    public static Texture2D LoadImageAtPath(string imagePath, int maxSize)
    {
        var texture = new Texture2D(2, 2);
        return texture.LoadImage(File.ReadAllBytes(imagePath)) ? texture : null;
    }

    /// <summary>
    /// Writes a PNG into the album's folder; {0} in the file name becomes the first free number.
    /// </summary>
    public static Permission SaveImageToGallery(Texture2D image, string album, string filenameFormatted)
    {
        string folder = Path.Combine(GalleryFolder, album);
        Directory.CreateDirectory(folder);
        string path;
        int number = 1;
        do
            path = Path.Combine(folder, string.Format(filenameFormatted, number++));
        while (File.Exists(path));
        File.WriteAllBytes(path, image.EncodeToPNG());
        return Permission.Granted;
    }
}
