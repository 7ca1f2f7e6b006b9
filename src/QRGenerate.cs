/*
 * Renders text as 256x256 QR PNG files into a cache folder under the local data folder. The list
 * overload also copies the matching map image next to each QR. The instance lives on a persistent
 * GameObject created on first access, and its Init creates the cache folder that every writer
 * assumes exists. Most targets are Path plus a caller string plus "QR.png", and IsInsideFolder
 * rejects strings that resolve outside their folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using System.IO;

public class QRGenerate : MonoBehaviour
{
    /// <summary>
    /// Only Instance assigns this, so a QRGenerate placed in a scene by hand is not picked up here.
    /// </summary>
    public static QRGenerate _instance;

    public const string FolderPath = "QRImageCache/";

    public static QRGenerate GetInstance()
    {
        return Instance;
    }

    /// <summary>  
    /// Initiate instance  
    /// </summary>  
    public static QRGenerate Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("QRGenerateMgr");
                _instance = go.AddComponent<QRGenerate>();
                DontDestroyOnLoad(go);
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// This is plain concatenation, so LocalDBFolderPath needs a trailing separator for FolderPath
    /// to become a subfolder.
    /// </summary>
    public string Path
    {
        get
        {
            return Assets.Scripts.Comm.VirtualCCHelper.LocalDBFolderPath + FolderPath;
        }
    }

    public void Init()
    {
        if (!Directory.Exists(Path))
        {
            Directory.CreateDirectory(Path);
        }
    }

    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    /// <summary>
    /// Both paths are made absolute, and the folder gets a trailing separator so that a sibling
    /// like "cache2" does not pass as inside "cache". The match is ordinal and case-sensitive.
    /// Example: Path "/d/QRImageCache/" with name "../x" resolves to "/d/xQR.png" and fails.
    /// </summary>
    private static bool IsInsideFolder(string folder, string filePath)
    {
        var root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
        if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) &&
            !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
        {
            root += System.IO.Path.DirectorySeparatorChar;
        }
        var full = System.IO.Path.GetFullPath(filePath);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    public void Generate(string textForEncoding)
    {
        var encoded = new Texture2D(256, 256);
        var color32 = Encode(textForEncoding, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        var bytes = encoded.EncodeToPNG();
        // Text containing ".." or separators can move the target out of Path, so the check throws
        // rather than writing there.
        var target = Path + textForEncoding + "QR.png";
        if (!IsInsideFolder(Path, target))
        {
            throw new ArgumentException("Invalid file name", "textForEncoding");
        }
        File.WriteAllBytes(target, bytes);
    }

    public void Generate(string textForEncoding, string name)
    {
        var encoded = new Texture2D(256, 256);
        var color32 = Encode(textForEncoding, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        var bytes = encoded.EncodeToPNG();
        var target = Path + name + "QR.png";
        if (!IsInsideFolder(Path, target))
        {
            throw new ArgumentException("Invalid file name", "name");
        }
        File.WriteAllBytes(target, bytes);
    }

    public void GenerateHashCode(string textForEncoding)
    {
        var encoded = new Texture2D(256, 256);
        var color32 = Encode(textForEncoding, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        var bytes = encoded.EncodeToPNG();
        // The file is named by the text's int hash code, which may carry a minus sign. Texts with
        // equal hash codes write the same file.
        File.WriteAllBytes(Path + textForEncoding.GetHashCode() + "QR.png", bytes);
    }

    /// <summary>
    /// Generates the specified encode list.
    /// </summary>
    /// <param name="encodeList">Encode list.</param>
    public void Generate(List<string> encodeList)
    {
        // One texture is reused for every item. Each pass overwrites all of its pixels before
        // encoding.
        var encoded = new Texture2D(256, 256);
        encodeList.ForEach(item =>
        {
            var qrTarget = Path + item + "QR.png";
            var imageSource = Assets.Scripts.Comm.VirtualCCHelper.MapsFolderPath + item + "L.png";
            var imageTarget = Path + item + ".png";
            // All three paths are checked before any write, so a failing item skips both files and
            // the loop continues with the next item.
            if (!IsInsideFolder(Path, qrTarget) || !IsInsideFolder(Path, imageTarget) ||
                !IsInsideFolder(Assets.Scripts.Comm.VirtualCCHelper.MapsFolderPath, imageSource))
            {
                Debug.LogWarning("Skipped invalid file name: " + item);
                return;
            }
            var color32 = Encode(item, encoded.width, encoded.height);
            encoded.SetPixels32(color32);
            encoded.Apply();
            var bytes = encoded.EncodeToPNG();
            File.WriteAllBytes(qrTarget, bytes);
            // An existing image is overwritten. A missing source file throws, which stops the
            // remaining items after this item's QR has already been written.
            File.Copy(imageSource, imageTarget, true);
        });
    }
}
