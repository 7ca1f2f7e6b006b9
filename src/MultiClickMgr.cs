/*
 * Toggles the UI language between Chinese and English on a double click of the attached button.
 * Awake restores the saved language from PlayerPrefs and mirrors it into
 * VirtualCCHelper.LocalLanguage and isChinese. It applies the language through SetLanguage,
 * looking that component up on "I2Languages" when none is assigned. DoClick flips the language,
 * saves it and reapplies it.
 */
using I2.Loc;
using Assets.Scripts.Comm;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MultiClickMgr : MonoBehaviour {
    void Awake() {
        
        VirtualCCHelper.LocalLanguage = PlayerPrefs.GetString("LocalLanguage", "Chinese");
        // Any saved value other than "Chinese" counts as not Chinese, so the next double click
        // switches to Chinese.
        isChinese = VirtualCCHelper.LocalLanguage == "Chinese";

        if (setLanguage == null)
        {
            var l = GameObject.Find("I2Languages");
            if(l != null)
            {
                setLanguage = l.GetComponent<SetLanguage>();
            }
        }
        setLanguage._Language = VirtualCCHelper.LocalLanguage;
        setLanguage.ApplyLanguage();

        var stream = GetComponent<Button>().onClick.AsObservable();
        // Throttle fires after 250 ms without a click and closes the buffer, so clicks with gaps
        // under 250 ms form one group; three quick clicks give one group of 3 and one toggle.
        stream.Buffer(stream.Throttle(TimeSpan.FromMilliseconds(250))).Where(xs => xs.Count >= 2)
          .Subscribe(xs =>
          {
              Debug.Log("Double Clicked");
              DoClick();
          });
    }

    /// <summary>
    /// Set in Awake from the saved language, so the first double click selects the other language.
    /// </summary>
    bool isChinese = true;

    public SetLanguage setLanguage;

    void DoClick() {
        if(setLanguage == null)
        {
            var l = GameObject.Find("I2Languages");
            if(l != null)
            {
                setLanguage = l.GetComponent<SetLanguage>();
            }
        }
        if (isChinese)
        {
            setLanguage._Language = "English";
        }
        else {
            setLanguage._Language = "Chinese";
        }
        VirtualCCHelper.LocalLanguage = setLanguage._Language;
        // Saved under the same key Awake reads, so the choice survives a restart.
        PlayerPrefs.SetString("LocalLanguage", VirtualCCHelper.LocalLanguage);
        setLanguage.ApplyLanguage();
        isChinese = !isChinese;
    }
}
