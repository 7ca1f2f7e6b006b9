using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using UnityEngine;

public class TestCode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    string LoadFile(string fullPath)
    {
        // A missing file gives back the text "error" rather than null or an exception.
        System.IO.FileInfo file = new System.IO.FileInfo(fullPath);

        //文件不存在
        if (!file.Exists)
        {
            return "error";
        }

        System.IO.StreamReader sr = null;

        //读取文件
        sr = System.IO.File.OpenText(fullPath);

        string content = sr.ReadToEnd();

        sr.Close();
        sr.Dispose();
        

        return content;
    }
}
