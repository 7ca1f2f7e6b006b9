/*
 * Moves between scenes by build index. It uses the LoadingScene on a "LoadMain" object to show a
 * progress screen when that object exists, and loads directly otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LevelSelect : MonoBehaviour
{
    private GameObject loadAsync;
    void Awake()
    {
        loadAsync = GameObject.Find("LoadMain");
    }
    /// <summary>
    /// Looks the object up again instead of relying on Awake's result; if it is missing, the scene
    /// loads synchronously with no progress bar.
    /// </summary>
    public void JumpLevel(int _level)
    {
        //查找该Obj是否存在，如果存在说明有。
        loadAsync = GameObject.Find("LoadMain");
        if (loadAsync == null)
        {
            Debug.LogError("Not Find LoadMain");
            SceneManager.LoadScene(_level);
            return;
        }
        Canvas loadCanvas = loadAsync.GetComponent<Canvas>();
        //激活该Ojb上的Canvas组件在界面上显示
        loadCanvas.enabled = true;
        LoadingScene loadingScene = loadAsync.GetComponent<LoadingScene>();
        loadingScene.LoaderScene(_level);
    }
    //点击前一关
    public void PreLevel()
    {
        int _level = SceneManager.GetActiveScene().buildIndex - 1;
        JumpLevel(_level);
    }
    //点击下一关
    public void NextLevel()
    {
        // The build index is relative to the active scene: from index 3 this loads 4, and PreLevel
        // loads 2.
        int _level = SceneManager.GetActiveScene().buildIndex + 1;
        JumpLevel(_level);
    }
}
