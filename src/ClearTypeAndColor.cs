/*
 * Whenever the attached Toggle changes value, whether on or off, this resets the shared command
 * type to None and paints every Image under the assigned object white.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using Assets.Scripts.Utils;
using Newtonsoft.Json;

public class ClearTypeAndColor: MonoBehaviour {
    public GameObject gameObject;

    UnityEngine.UI.Image[] allImage;

    // Use this for initialization
    void Start() {
        this.GetComponent<Toggle>().OnValueChangedAsObservable().Subscribe(_ =>
        {
            Assets.Scripts.Comm.VirtualCCHelper.CmdType = CommandType.None;
            // The Images are looked up again on each change, so any added since the last toggle
            // are also whitened.
            allImage = gameObject.GetComponentsInChildren<Image>();
            for (int i = 0; i < allImage.Length; i++)
            {
                allImage[i].color = new Color(1f, 1f, 1f);
            }
        });
    }

    // Update is called once per frame
    void Update() {

    }
}
