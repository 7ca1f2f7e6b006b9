/*
 * Makes sure a fixed set of DXF profile files exists locally once the component starts. Start
 * checks each name with FileExist and downloads only the missing ones through FileHandler, logging
 * success or failure.
 */
using UnityEngine;
using System.IO;

public class DXFMgr : MonoBehaviour
{
    string foldUrl = "http://storage.example/dxf/";
    string flodName = "0/";
    private void Start()
    {
        LoadDxFFile("bb.dxf");
        LoadDxFFile("frame.dxf");
        LoadDxFFile("leafglass.dxf");
        LoadDxFFile("leafscreen.dxf");
        LoadDxFFile("mullion.dxf");
        LoadDxFFile("yxfixglass.dxf");
        LoadDxFFile("zj.dxf");
    }
    void LoadDxFFile(string _value)
    {

        bool state = FileExist(_value);
        if (state == false)
        {
            Debug.Log("File is not exits, ready to downloading");
            // The remote URL and the local path share the "0/" subfolder. So "frame.dxf" is
            // fetched from foldUrl + "0/frame.dxf" and should land at DXFFolderPath +
            // "0/frame.dxf", where FileExist finds it on the next start.
            string downUrl = foldUrl + flodName + _value;
            string downPath = FileHandler.DownloadFile(downUrl, flodName, _value);
            // A null or empty path from the download counts as failure.
            if (!string.IsNullOrEmpty(downPath))
            {
                Debug.Log("downloading success, filename:" + _value);
            }
            else
            {
                Debug.Log("downloading fail");
            }

        }
        else
        {
        }
    }
    bool FileExist(string fileName)
    {
        FileInfo fileInfo;
        string path = Assets.Scripts.Comm.VirtualCCHelper.DXFFolderPath + flodName + fileName;
        fileInfo = new FileInfo(path);
        return fileInfo.Exists;
    }
}
