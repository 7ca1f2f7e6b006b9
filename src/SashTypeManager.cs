using System;
using UnityEngine;

/// <summary>
/// The sliding-sash picker (GUI_Sash): each of its buttons passes its path code, such as
/// "00-11-220", to SelectSashType, which reports it through OnSashType and closes the picker.
/// </summary>
public class SashTypeManager : MonoBehaviour
{
    public event Action<string> OnSashType;

    public void SelectSashType(string _sashType)
    {
        if (OnSashType != null)
        {
            OnSashType(_sashType);
        }
        Destroy(gameObject);
    }
}
