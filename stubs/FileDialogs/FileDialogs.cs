// Stands in for the comdlg32 file-dialog wrappers (OpenFileDlg/SaveFileDlg with
// OpenFileDialog.GetOpenFileName/SaveFileDialog.GetSaveFileName): an OS dialog is the host's, so the
// open dialog is cancelled, and the save dialog answers with the path a test puts in Answer
// (cancelled while Answer is null).
using System.IO;
using System.Runtime.InteropServices;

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
    public static bool GetOpenFileName(OpenFileDlg ofd) => false;
}

public static class SaveFileDialog
{
    /// <summary>
    /// The file name the user gives; null cancels. Without an extension it gets defExt.
    /// </summary>
    public static string Answer;

    public static bool GetSaveFileName(SaveFileDlg sfd)
    {
        if (Answer == null)
            return false;
        sfd.file = Path.HasExtension(Answer) || string.IsNullOrEmpty(sfd.defExt) ? Answer : Answer + "." + sfd.defExt;
        return true;
    }
}
