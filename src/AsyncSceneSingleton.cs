/*
 * Shows a scene-transition overlay that comes from the prefab "Prefab/Comm/AsyncSceneMgr". Init
 * hides the canvas and prepares paused DOTween tweens on circleOutline. The fill animates from its
 * current value to 0 and back without end, and at each turn it flips direction and fades to a new
 * random colour. The loaders show the canvas, release unused assets and start a coroutine. Each
 * coroutine calls ResetData to hide the canvas once the load has finished. The additive loader
 * then calls its callback.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>统一场景加载界面</summary>
public class AsyncSceneSingleton : MonoBehaviour
{
    private static AsyncSceneSingleton _instance;
    public Canvas canvas;
    public Image circleOutline;
    AsyncOperation async;
    private int _nowprocess = 0;

    public static AsyncSceneSingleton GetInstance()
    {
        return Instance;
    }

    public static AsyncSceneSingleton Instance
    {
        get
        {
            if (null == _instance)
            {
                UnityEngine.Object obj = Resources.Load("Prefab/Comm/AsyncSceneMgr", typeof(GameObject));
                GameObject singleton = GameObject.Instantiate(obj) as GameObject;
                singleton.name = "AsyncSceneSingleton";
                _instance = singleton.GetComponent<AsyncSceneSingleton>();
                ComponentTools.CheckComponent<OutLog>(singleton);
                DontDestroyOnLoad(singleton);
                _instance.Init();
            }
            return _instance;
        }
    }

    private void Init()
    {
        canvas.enabled = false;
        // This first colour tween is created paused; the colour tweens started in OnStepComplete
        // play at once.
        circleOutline.DOColor(RandomColor(), 1).SetEase(Ease.Linear).Pause();
        // SetLoops(-1, Yoyo) repeats without end, so OnStepComplete fires at every half cycle.
        circleOutline.DOFillAmount(0, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnStepComplete(
         () =>
         {
             circleOutline.fillClockwise = !circleOutline.fillClockwise;
             circleOutline.DOColor(RandomColor(), 1).SetEase(Ease.Linear);
         }).Pause();
    }

    public void LoadPreScene()
    {
        int pre = SceneManager.GetActiveScene().buildIndex - 1;
        // Build index 0 has no previous scene, so the call does nothing.
        if (pre < 0) return;
        LoaderScene(pre);
    }

    public void LoadNextScene()
    {
        int next = SceneManager.GetActiveScene().buildIndex + 1;
        LoaderScene(next);
    }

    private void LoaderScene(int id)
    {
        // Unlike the string overloads, this one does not call DOTween.PlayAll, so the paused
        // spinner tweens are not started here.
        canvas.enabled = true;
        Resources.UnloadUnusedAssets();
        StartCoroutine(loadScene(id));
    }

    public void LoaderScene(string name)
    {
        canvas.enabled = true;
        DOTween.PlayAll();
        Resources.UnloadUnusedAssets();
        StartCoroutine(loadScene(name));
    }

    public void LoadAddScene(string name, System.Action recall)
    {
        canvas.enabled = true;
        DOTween.PlayAll();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        StartCoroutine(AsyncLoading(name, LoadSceneMode.Additive, recall));
    }

    Color RandomColor()
    {
        return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
    }

    IEnumerator loadScene(int id)
    {
        async = SceneManager.LoadSceneAsync(id);
        // With allowSceneActivation set to true, the scene is activated as soon as it has loaded.
        async.allowSceneActivation = true;
        yield return async;
        // The old scene is unloaded, but this object survives because of DontDestroyOnLoad, so
        // ResetData still runs.
        ResetData();
    }

    IEnumerator loadScene(string name)
    {
        async = SceneManager.LoadSceneAsync(name);
        async.allowSceneActivation = true;
        yield return async;
        ResetData();
    }

    IEnumerator AsyncLoading(string sceneName, LoadSceneMode mode, System.Action recall)
    {
        AsyncOperation _operation = SceneManager.LoadSceneAsync(sceneName, mode);
        yield return _operation;
        // Waits one more frame after the additive load before it hides the overlay and calls
        // recall.
        yield return 0;
        ResetData();

        if (null != recall)
        {
            recall();
        }
    }

    void ResetData()
    {
        async = null;
        canvas.enabled = false;
    }
}
