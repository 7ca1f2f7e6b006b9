/*
 * Shows a loading screen for scene changes. LoaderScene starts an async load with activation held
 * back. Update animates a bar and percentage text toward the load's progress, and the scene is
 * activated once the displayed value reaches 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadingScene : MonoBehaviour
{
    public Image processBar;
    public GameObject infoObject;
    private uint _nowprocess;
    private Text info;
    AsyncOperation async;
    void Start()
    {
        //进度
        _nowprocess = 0;
        // Hidden at start; LevelSelect enables the Canvas before it calls LoaderScene.
        Canvas loadCanvas = this.GetComponent<Canvas>();
        loadCanvas.enabled = false;
        info = infoObject.GetComponent<Text>();
    }
    public void LoaderScene(int id)
    {
        StartCoroutine(loadScene(id));
    }
    public void LoaderScene(string name)
    {
        StartCoroutine(loadScene(name));
    }
    IEnumerator loadScene(int id)
    {
        async = SceneManager.LoadSceneAsync(id);
        async.allowSceneActivation = false;
        yield return async;
    }
    IEnumerator loadScene(string name)
    {
        async = SceneManager.LoadSceneAsync(name);
        async.allowSceneActivation = false;
        yield return async;
    }

    // Update is called once per frame
    void Update()
    {

        if (async == null)
            return;

        uint toProcess;

        // Unity's progress stops at 0.9 while activation is held, so 0.9 or more counts as
        // finished.
        if (async.progress < 0.9f)
            toProcess = (uint)(async.progress * 100);
        else
            toProcess = 100;

        // Steps of 4 keep the value a multiple of 4, so it lands exactly on 100: with a target of
        // 50 it stops at 52, then climbs to 100 once loading reaches 0.9.
        if (_nowprocess < toProcess)
            _nowprocess += 4;

        processBar.fillAmount = (float)_nowprocess / 100;
        info.text = "加载进度：" + _nowprocess + "%";

        if (_nowprocess == 100)
            async.allowSceneActivation = true;
    }
}
