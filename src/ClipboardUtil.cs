/*
 * Two IBoard implementations read and write clipboard text, one through Unity's system copy buffer
 * and one by calling static setText and getText methods on a Java class.
 */
using UnityEngine;

//==================
// 跨平台的剪贴板
//==================
class EditorBoard : IBoard
{
    public void SetText(string str)
    {
        GUIUtility.systemCopyBuffer = str;
    }

    public string GetText()
    {
        return GUIUtility.systemCopyBuffer;
    }
}

class AndroidBoard : IBoard
{
    /// <summary>
    /// Both methods call static Java methods, so only the class handle is kept and no Java instance
    /// is created.
    /// </summary>
    AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");

    public void SetText(string str)
    {
        Debug.Log("Set Text At AndroidBoard: " + str);
        cb.CallStatic("setText", str);
    }

    public string GetText()
    {
        return cb.CallStatic<string>("getText");
    }
}
