// Stands in for the comdlg32 file-dialog wrappers (OpenFileDlg/SaveFileDlg with
// OpenFileDialog.GetOpenFileName/SaveFileDialog.GetSaveFileName): an OS dialog is the host's, so
// each answers once with the path the user gave the host (Host.FileAnswer), or is cancelled.
using System.IO;
using System.Runtime.InteropServices;
using UnityStandIn;

/// <summary>
/// The OPENFILENAME fields the callers fill (the layout lets Marshal.SizeOf measure it).
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public class FileDlg
{
    public int structSize;
    public string filter;
    public string file;
    public int maxFile;
    public string fileTitle;
    public int maxFileTitle;
    public string initialDir;
    public string title;
    public int flags;
    public string defExt;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public class OpenFileDlg : FileDlg { }

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public class SaveFileDlg : FileDlg { }

public static class OpenFileDialog
{
    public static bool GetOpenFileName(OpenFileDlg ofd)
    {
        string answer = Host.TakeFileAnswer();
        if (answer == null)
            return false;
        ofd.file = answer;
        return true;
    }
}

public static class SaveFileDialog
{
    /// <summary>
    /// A file name without an extension gets defExt.
    /// </summary>
    public static bool GetSaveFileName(SaveFileDlg sfd)
    {
        string answer = Host.TakeFileAnswer();
        if (answer == null)
            return false;
        sfd.file = Path.HasExtension(answer) || string.IsNullOrEmpty(sfd.defExt) ? answer : answer + "." + sfd.defExt;
        return true;
    }
}
