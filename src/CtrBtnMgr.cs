/*
 * Handles the exit and reset buttons. Awake hides the confirmation panel and clears the shared
 * design state. DoReload shows the panel and, once the user confirms, clears the command, design
 * data and JSON file name, then reloads the current scene.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine;

public class CtrBtnMgr : MonoBehaviour
{
    public GameObject ResetConfirmObject;

    private ResetConfirmManager resetConfirmManager;
    private bool resetHandlerAttached;
    // Use this for initialization
    void Awake ()
    {
        resetConfirmManager = ResetConfirmObject.GetComponent<ResetConfirmManager>();
        ResetConfirmObject.SetActive(false);

        // Clearing in Awake means a reloaded scene starts with empty undo and redo lists and maps.
        CleanData();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void DoExit()
    {
        Application.Quit();
    }

    public void DoReload()
    {
        ResetConfirmObject.SetActive(true);

        if (resetConfirmManager == null)
        {
            resetConfirmManager = ResetConfirmObject.GetComponent<ResetConfirmManager>();
        }
        if (resetConfirmManager != null && !resetHandlerAttached)
        {
            resetHandlerAttached = true;
            // The handler is attached only once, so pressing reset several times before
            // answering still leaves a single handler.
            resetConfirmManager.OnResetConfirm += (bool value) =>
            {
                if (value)
                {
                    //用户请求清空设置
                    VirtualCCHelper.CmdType = CommandType.None;
                    CleanData();
                    VirtualCCHelper.JsonFileName = null;
                    // The scene is reloaded by its build index, so the same scene comes back and
                    // this Awake runs again.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                }
                else
                {
                    //用户取消清空设置
                }
            };
        }
    }

    private void CleanData()
    {
        VirtualCCHelper.undoList.Clear();
        VirtualCCHelper.redoList.Clear();
        VirtualCCHelper.ReleationMap.Clear();
        VirtualCCHelper.ObjectScript.Clear();
        VirtualCCHelper.DrawTree = null;
        // The tree is replaced with a fresh one whose root Data is -1.
        VirtualCCHelper.DrawTree = new BoTree<int>() { Data = -1 };
    }
}
