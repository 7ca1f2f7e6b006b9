/*
 * A lazily created shared helper holding UniRx examples. They cover splitting mouse presses into
 * single and double clicks, logging UI events, and loading a Resources asset as an observable.
 * Each call adds new subscriptions and keeps no handle to them, so calling DoClick or DoUGui twice
 * doubles the logging.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RxHelper
{
    private static RxHelper rxHelper;

    private RxHelper()
    {
    }

    public static RxHelper GetInstance()
    {
        if (rxHelper == null)
        {
            rxHelper = new RxHelper();
        }
        return rxHelper;
    }

    public void DoClick()
    {
        var clickStream = Observable.EveryUpdate().Where(t => Input.GetMouseButtonDown(0));
        // Presses are gathered until 250 ms pass with no new press, then released as one batch.
        // Two presses inside that gap form a batch of two and log as a double click.
        var bufferdStream = clickStream.Buffer(clickStream.Throttle(System.TimeSpan.FromMilliseconds(250)));

        bufferdStream.Where(item => item.Count >= 2)
                     .Subscribe(xs => Debug.Log("Double Click  count" + xs.Count));

        bufferdStream.Where(item => item.Count == 1)
                     .Subscribe(item => Debug.Log("Signal Click"));
    }

    //The Demo for UnityGUI Extension Methods

    public void DoUGui(Button _button, Toggle _toggle, InputField _inputField, Text _text)
    {
        _button.OnClickAsObservable().Subscribe(_ => Debug.Log("Click"));
        _toggle.OnValueChangedAsObservable().Subscribe(on => Debug.Log("toggle is " + on));
        _inputField.OnValueChangedAsObservable().Subscribe(inputText => Debug.Log("Input Text: " + inputText));
        // The same input stream also drives the given Text, so the label mirrors whatever is
        // typed.
        _inputField.OnValueChangedAsObservable().SubscribeToText(_text);
    }

    /// <summary>  
    /// Load the prefab of typed UnityEngine.Object with IObservable by UnityEngine.Resources  
    /// </summary>  
    public UniRx.IObservable<T> LoadPrefabFromResObservable<T>(string assetName, bool isAsync = true) where T : UnityEngine.Object
    {
        if (isAsync == true)
        {
            // Emits the asset once the request finishes. OfType drops it when it is not a T,
            // including null when nothing exists at that path.
            return (from resourceRequest in Resources.LoadAsync<T>(assetName).AsAsyncOperationObservable() select resourceRequest.asset)
                .OfType<UnityEngine.Object, T>();
        }
        else
        {
            // Loads on the main-thread scheduler and emits the result, which may be null.
            return Observable.Start(() => Resources.Load<T>(assetName), Scheduler.MainThread);
        }
    }
}
