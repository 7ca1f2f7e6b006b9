/*
 * Keeps a scene name in data and, on Start, puts it into a local dictionary under the key
 * sceneName; Update and ExitScene take no action.
 */
using CustomDataStruct;
using Assets.Scripts.Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;
using Assets.Scripts.Mgrs;

public class AnalysisScene : MonoBehaviour
{
    public string data;
    // Use this for initialization
    void Start()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("sceneName", data);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ExitScene()
    {
    }
}
