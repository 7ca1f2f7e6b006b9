/*
 * Test behaviour driven by the keyboard. Pressing T queues a fixed list of remote files with
 * AsyncDownMgrSingleton under "Test/RemoteData/". OnLoaded logs each finished file and extracts
 * any archive into the folder that holds it. Pressing Y extracts "1.zip" from
 * VirtualCCHelper.RootFolderPath into that same folder.
 */
using Assets.Scripts.Comm;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownloadExample:MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            List<string> list = new List<string>();
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Chrysanthemum.jpg");
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Desert.jpg");
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Hydrangeas.jpg");
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Jellyfish.jpg");
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Koala.jpg");
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Lighthouse.jpg");
            list.Add("http://files.sample-bucket.example/MobileCC/Test/Penguins.jpg");
          
            list.Add("http://files.sample-bucket.example/MobileCC/Test/11.zip");

            list.ForEach(item =>
            {
                // Each URL becomes its own package, with the same relative folder and the same
                // OnLoaded callback.
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item,"Test/RemoteData/", OnLoaded));
            });
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            string path = VirtualCCHelper.RootFolderPath + "1.zip";
            string tempUriPath = VirtualCCHelper.RootFolderPath;

            Debug.Log("Path:" + path);
            ZipUtility.UnzipFile(path, tempUriPath);
        }
    }

    private void OnLoaded(string _url, string _path)
    {
        Debug.Log("URL:" + _url + "     LocalPath:" + _path);

        // This check ignores case and matches ".zip" anywhere in the path, not only as the
        // extension.
        if (_path.ToLower().Contains(".zip"))
        {
            // Takes the directory that holds the archive, so "a/b/11.zip" becomes "a/b". The check
            // looks only for '/': a path without one gives -1, and Substring then throws
            // ArgumentOutOfRangeException.
            string destinationDirectoryPath = _path.Substring(0, _path.LastIndexOf('/'));
            ZipUtility.UnzipFile(_path, destinationDirectoryPath);
        }
    }
}
