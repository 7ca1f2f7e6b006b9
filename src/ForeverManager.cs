/*
 * On start, initializes Loom, then obtains the AsyncSceneSingleton instance.
 */
using UnityEngine;

/// <summary>
/// 场景
/// </summary>
public class ForeverManager : MonoBehaviour {
    AsyncSceneSingleton asyncSceneMgr;
	// Use this for initialization
	void Start ()
    {
        Loom.Initialize();
        asyncSceneMgr = AsyncSceneSingleton.GetInstance();
	}
}
