using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Comm;

public class WindowDataMgr : MonoBehaviour
{
    public Image processBar;
    public GameObject infoObject;
    Text info = null;
    int _nowprocess;
    public int ToProcess;
    // Start is called before the first frame update
    void Start()
    {
        _nowprocess = 0;
        ToProcess = 0;
        info = infoObject.GetComponent<Text>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // The bar climbs one percent per frame toward ToProcess, read as 0–100; going from 0 to 50
        // takes 50 frames.
        if(_nowprocess < ToProcess)
        {
            _nowprocess ++;
        }
        processBar.fillAmount = _nowprocess / 100.0f;
        info.text = "窗型加载进度：" + _nowprocess + "%";
        
    }
}
