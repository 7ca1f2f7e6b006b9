/*
 * Rebuilds a saved design by replaying a text file of command records, and provides two Android
 * helpers that look up and launch installed packages through Unity's Java bridge. Load reads the
 * file named by VirtualCCHelper and splits it into lines of the form "code---json". For each line,
 * the numeric code picks a command type, JsonUtility fills it, and the command is executed and
 * appended to undoList in file order. After each replayed command, current is incremented and
 * redoList is cleared, so the history the view keeps matches the file's order. UpdateFrame runs
 * after some of the commands, and UpdateBar runs once after the last line. The Android helpers
 * share no state with Load.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Views
{
    public partial class CCCenterView : View
    {
        /// <summary>
        /// Asks the current Unity activity's PackageManager for all installed packages and walks
        /// the returned Java List by index, comparing each packageName with pkgName. Returns true
        /// at the first match, and false when nothing matches or the list is empty. Every Java
        /// reference sits in a using block, so its JNI handle is released on every path, including
        /// the early return from inside the loop.
        /// </summary>
        private bool CheckAPKInstall(string pkgName)
        {
            // 查找包名
            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//获得类  
            using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))//获取当前Activity  
            using (AndroidJavaObject packageManagerJavaObject = currentActivity.Call<AndroidJavaObject>("getPackageManager"))

            //获取安装包  
            using (AndroidJavaObject packageInfoList = packageManagerJavaObject.Call<AndroidJavaObject>("getInstalledPackages", 0))
            {
                // The list is reached only through JNI calls, so size and get take the place of
                // Count and an indexer. With zero packages the loop body never runs and the method
                // falls through to false.
                int number = packageInfoList.Call<int>("size");
                for (int i = 0; i < number; i++)
                {
                    using (AndroidJavaObject packageInfo = packageInfoList.Call<AndroidJavaObject>("get", i))
                    {
                        string package_name = packageInfo.Get<string>("packageName");
                        // string.CompareTo is culture-sensitive. A result of 0 means the two names
                        // compare equal, so "com.a.b" against "com.a.b" returns true here.
                        if (package_name.CompareTo(pkgName) == 0)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Starts the launch activity of another installed package from the current Unity activity.
        /// getLaunchIntentForPackage yields null when the package has no launchable entry or is
        /// absent; in that case nothing starts and no error is raised.
        /// </summary>
        private void OpenPackage(string pkgName)
        {
            using
                (var cls_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using
                    (var obj_Activity = cls_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (var obj_PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        // A using statement accepts a null resource and simply skips Dispose, so a
                        // missing intent passes through here without an exception.
                        using (var obj_Intent = obj_PackageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
                        {
                            if (obj_Intent != null)
                            {
                                obj_Activity.Call("startActivity", obj_Intent);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replays a saved design. Each line of the file is "code---json": the code selects the
        /// command class, and the JSON fills its fields. Commands run strictly in file order. A
        /// malformed line returns at once, which leaves commands already executed in place and
        /// skips UpdateBar.
        /// </summary>
        internal void Load()
        {
            // When ParaConfig.LoadSkyBox is false, the scene's skybox is removed before anything
            // is rebuilt. When it is true, the current skybox is left as it is.
            if (!VirtualCCHelper.ParaConfig.LoadSkyBox)
            {
                RenderSettings.skybox = null;
            }
            // Both history lists start empty, so undoList ends up holding exactly the commands
            // replayed from this file. current is not reset here and is only incremented below: a
            // prior value of 0 and five replayed commands leave it at 5.
            undoList.Clear();
            redoList.Clear();
            // Runs before any command executes, passing this view's gameObject to
            // AsyncGameObjectSingleton.DestroyObject.
            AsyncGameObjectSingleton.GetInstance().DestroyObject(gameObject);
            Debug.Log("FileName:" + VirtualCCHelper.JsonFileName);
            // The path is built by plain concatenation, so MapsFolderPath needs its trailing
            // separator. For example, a folder "Maps/" and a name "a.txt" give "Maps/a.txt".
            string jsonFile = VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName;
            string jsons = VirtualCCHelper.LoadFile(jsonFile);
            string[] jsonlist = jsons.Split('\n');

            foreach (string jsontmp in jsonlist)
            {
                // Splits on "---" with empty entries removed. "100---{...}" gives ["100",
                // "{...}"], a line with another "---" inside gives three parts, and an empty line
                // gives none.
                string[] jsontmp2 = jsontmp.Split(new string[] {"---"}, System.StringSplitOptions.RemoveEmptyEntries);
                // Any line that does not split into exactly two parts stops the whole load with an
                // error log. This includes an empty line, which yields zero parts.
                if (jsontmp2.Length != 2)
                {
                    Debug.LogError("From Load Json, Data Error");
                    return;
                }
                //create frame
                if (jsontmp2[0] == "100")
                {
                    // Creation codes 100 to 114 share one pattern: deserialize, Execute, push onto
                    // undoList, increment current and clear redoList. Clearing redoList on every
                    // command keeps it empty for the whole replay.
                    CreateCmd_Frame cmd = JsonUtility.FromJson<CreateCmd_Frame>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //create bar
                else if (jsontmp2[0] == "101")
                {
                    CreateCmd_Bar cmd = JsonUtility.FromJson<CreateCmd_Bar>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //create glass
                else if (jsontmp2[0] == "102")
                {
                    CreateCmd_Glass cmd = JsonUtility.FromJson<CreateCmd_Glass>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //create flyscreen
                else if (jsontmp2[0] == "103")
                {
                    CreateCmd_FlyScreen cmd = JsonUtility.FromJson<CreateCmd_FlyScreen>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //create glassleaf
                else if (jsontmp2[0] == "104")
                {
                    CreateCmd_GlassLeaf cmd = JsonUtility.FromJson<CreateCmd_GlassLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //create filscreenleaf
                else if (jsontmp2[0] == "105")
                {
                    // Code 105 is read but skipped: nothing is executed, recorded or counted for
                    // it.
                    continue;
                }
                //create double glassleaf
                else if (jsontmp2[0] == "106")
                {
                    CreateCmd_DoubleGlassLeaf cmd = JsonUtility.FromJson<CreateCmd_DoubleGlassLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //create double flyscreenleaf
                else if (jsontmp2[0] == "107")
                {
                    CreateCmd_DoubleScreenLeaf cmd = JsonUtility.FromJson<CreateCmd_DoubleScreenLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                else if (jsontmp2[0] == "108")
                {
                    CreateCmd_Sashs cmd = JsonUtility.FromJson<CreateCmd_Sashs>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                else if (jsontmp2[0] == "109")
                {
                    CreateCmd_FoldLeaf cmd = JsonUtility.FromJson<CreateCmd_FoldLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                else if (jsontmp2[0] == "110")
                {
                    CreateCmd_LeafInLeaf cmd = JsonUtility.FromJson<CreateCmd_LeafInLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                else if (jsontmp2[0] == "111")
                {
                    CreateCmd_JoinBar cmd = JsonUtility.FromJson<CreateCmd_JoinBar>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                } else if (jsontmp2[0] == "112")
                {
                    CreateCmd_CornerBar cmd = JsonUtility.FromJson<CreateCmd_CornerBar>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                else if (jsontmp2[0] == "113")
                {
                    CreateCmd_Wall cmd = JsonUtility.FromJson<CreateCmd_Wall>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                else if (jsontmp2[0] == "114")
                {
                    CreateCmd_SecurityFrame cmd = JsonUtility.FromJson<CreateCmd_SecurityFrame>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }

                //update frame kuan gao daikuan
                else if (jsontmp2[0] == "500")
                {
                    // Update codes 500 to 524 follow the same steps as creation. Some of them then
                    // pass the command's GetCCBase result to UpdateFrame, after Execute and after
                    // the command has been recorded.
                    UpdateCmd_Frame cmd = JsonUtility.FromJson<UpdateCmd_Frame>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    // UpdateFrame follows here and for codes 510 to 521, 523, 524 and 800. It does
                    // not follow 501 to 505, 522 or any creation code.
                    UpdateFrame(cmd.GetCCBase());
                }
                //update bar
                else if (jsontmp2[0] == "501")
                {
                    UpdateCmd_Bar cmd = JsonUtility.FromJson<UpdateCmd_Bar>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                // update leaf
                else if (jsontmp2[0] == "502")
                {
                    UpdateCmd_GlassLeaf cmd = JsonUtility.FromJson<UpdateCmd_GlassLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                // update double leaf
                else if (jsontmp2[0] == "503")
                {
                    UpdateCmd_DoubleLeaf cmd = JsonUtility.FromJson<UpdateCmd_DoubleLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                // update sash
                else if (jsontmp2[0] == "504")
                {
                    UpdateCmd_Sash cmd = JsonUtility.FromJson<UpdateCmd_Sash>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                // update foldleaf
                else if (jsontmp2[0] == "505")
                {
                    UpdateCmd_FoldLeaf cmd = JsonUtility.FromJson<UpdateCmd_FoldLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //up frame kuan gao banglang
                else if (jsontmp2[0] == "510")
                {
                    UpdateCmd_FrameBEW cmd = JsonUtility.FromJson<UpdateCmd_FrameBEW>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update frame TR
                else if (jsontmp2[0] == "511")
                {
                    UpdateCmd_FrameTR cmd = JsonUtility.FromJson<UpdateCmd_FrameTR>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                // update frame sa
                else if (jsontmp2[0] == "512")
                {
                    UpdateCmd_FrameSA cmd = JsonUtility.FromJson<UpdateCmd_FrameSA>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                // update frame ca
                else if (jsontmp2[0] == "513")
                {
                    UpdateCmd_FrameCA cmd = JsonUtility.FromJson<UpdateCmd_FrameCA>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update frame cas
                else if (jsontmp2[0] == "514")
                {
                    UpdateCmd_FrameCAS cmd = JsonUtility.FromJson<UpdateCmd_FrameCAS>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update leafinleaf
                else if (jsontmp2[0] == "515")
                {
                    UpdateCmd_LeafInLeaf cmd = JsonUtility.FromJson<UpdateCmd_LeafInLeaf>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update joinbar
                else if (jsontmp2[0] == "516")
                {
                    UpdateCmd_JoinBar cmd = JsonUtility.FromJson<UpdateCmd_JoinBar>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update cornerbargroup
                else if (jsontmp2[0] == "517")
                {
                    UpdateCmd_CornerBarGroup cmd = JsonUtility.FromJson<UpdateCmd_CornerBarGroup>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update framea
                else if (jsontmp2[0] == "518")
                {
                    UpdateCmd_FrameA cmd = JsonUtility.FromJson<UpdateCmd_FrameA>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update frameuc
                else if (jsontmp2[0] == "519")
                {
                    UpdateCmd_FrameUC cmd = JsonUtility.FromJson<UpdateCmd_FrameUC>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update glass
                else if (jsontmp2[0] == "520")
                {
                    UpdateCmd_Glass cmd = JsonUtility.FromJson<UpdateCmd_Glass>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update frame tf
                else if (jsontmp2[0] == "521")
                {
                    UpdateCmd_FrameTF cmd = JsonUtility.FromJson<UpdateCmd_FrameTF>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
                //update offset
                else if (jsontmp2[0] == "522")
                {
                    // Code 522 is recorded like its neighbours but, unlike the frame updates
                    // around it, triggers no UpdateFrame.
                    UpdateCmd_Offset cmd = JsonUtility.FromJson<UpdateCmd_Offset>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                }
                //update wall
                else if (jsontmp2[0] == "523")
                {
                    UpdateCmd_Wall cmd = JsonUtility.FromJson<UpdateCmd_Wall>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }

                // update security frame
                else if (jsontmp2[0] == "524")
                {
                    UpdateCmd_SecurityFrame cmd = JsonUtility.FromJson<UpdateCmd_SecurityFrame>(jsontmp2[1]);
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }

                //delete
                else if (jsontmp2[0] == "800")
                {
                    // Deletion uses the same deserialize, execute and record steps, followed by
                    // UpdateFrame.
                    DeleteCommand cmd = JsonUtility.FromJson<DeleteCommand>(jsontmp2[1]);
                    // gameObject is set after deserialization and before Execute, so the command
                    // runs with this view's gameObject whatever value deserialization left in that
                    // field.
                    cmd.gameObject = gameObject;
                    cmd.Execute();
                    undoList.Add(cmd);
                    current++;
                    redoList.Clear();
                    UpdateFrame(cmd.GetCCBase());
                }
            }
            // A line whose code matches no branch passes through untouched: nothing runs and
            // current is unchanged. UpdateBar runs once, and only when every line has been
            // processed without an early return.
            UpdateBar();
            // Logs the final count, which is the value current held on entry plus one for each
            // recorded command.
            Debug.Log("current=" + current);
        }

    }
}
