/*
 * Shows a full-screen "loading" overlay that comes from the prefab "Prefab/Comm/AsyncLoadingMgr".
 * That prefab must carry this component with canvas and text assigned. The overlay starts hidden.
 * ShowLoading sets the message, enables the canvas and restarts a 10-second timer that hides it
 * again. HideLoading turns the canvas off at once.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>统一加载界面</summary>

public class AsyncLoadingSingleton : MonoBehaviour
{
    private static AsyncLoadingSingleton _instance;
    public Canvas canvas;
    public Text text;
    private IDisposable _hideTimer;
   

    public static AsyncLoadingSingleton GetInstance()
    {
        return Instance;
    }

    public static AsyncLoadingSingleton Instance
    {
        get
        {
            if ( null == _instance )
            {
                // If the prefab is missing, Resources.Load returns null and the Instantiate call
                // that follows throws.
                UnityEngine.Object obj = Resources.Load( "Prefab/Comm/AsyncLoadingMgr", typeof( GameObject ) );
                GameObject singleton = GameObject.Instantiate( obj ) as GameObject;
                singleton.name = "AsyncLoadingSingleton";
                _instance = singleton.GetComponent<AsyncLoadingSingleton>();
                DontDestroyOnLoad( singleton );
                _instance.Init();
            }

            return _instance;
        }
    }

    private void Init()
    {
        canvas.enabled = false;
    }


    public void ShowLoading( String value = "加载中..." )
    {
        // When no argument is passed, the default message from the parameter is shown.
        text.text = value;
        canvas.enabled = true;
        
        // Hides the overlay after 10 seconds even if HideLoading is never called. Each call replaces
        // the timer started by the previous call.
        if ( _hideTimer != null ) _hideTimer.Dispose();
        _hideTimer = Observable.Timer( TimeSpan.FromSeconds( 10 ) ).Subscribe(
            render => {
                canvas.enabled = false;
                
                return;
            }, () => {
                return;
            } ); 
    }

    public void HideLoading()
    {
        // Leaves any pending timer running; when it fires, it only disables the canvas again.
        canvas.enabled = false;
    }

    static System.Action cir=null;
}
