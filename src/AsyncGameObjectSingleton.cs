/*
 * Lazily creates one persistent GameObject that holds this component, and offers helpers that
 * remove scene objects. DestroyObject(GameObject) queues every child of the target for destruction
 * at the end of the frame. DestroyObject(Transform) removes the children at once. DestroyTarget
 * removes a single descendant found by path. Each helper then asks Resources.UnloadUnusedAssets to
 * release assets that nothing references any more.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AsyncGameObjectSingleton : MonoBehaviour
{
    private static AsyncGameObjectSingleton _instance;

    public static AsyncGameObjectSingleton GetInstance()
    {
        return Instance;
    }

    public static AsyncGameObjectSingleton Instance
    {
        get
        {
            // The first access builds the object and marks it to survive scene loads, so later
            // calls reuse the same instance.
            if (null == _instance)
            {
                GameObject singleton = new GameObject("AsyncGameObjectSingleton");
                _instance = singleton.AddComponent<AsyncGameObjectSingleton>();
                DontDestroyOnLoad(singleton);
            }

            return _instance;
        }
    }

    /// <summary>删除一个目录下所有的资源，慎用</summary>
    public void DestroyObject(GameObject target)
    {
        if (null == target) return;

        for (int i = target.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(target.transform.GetChild(i).gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>同步删除一个目录下所有的资源，慎用</summary>
    public void DestroyObject(Transform target)
    {
        if (null == target) return;

        // DestroyImmediate takes each child out of the hierarchy at once, so childCount shrinks as
        // the loop runs. Walking from the last index down keeps GetChild(i) pointing at a child
        // that still exists.
        for (int i = target.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(target.GetChild(i).gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>删除指定目录下子类</summary>
    public void DestroyTarget(Transform targetRoot, string path)
    {
        if (null == targetRoot) return;

        // Find takes a slash-separated path relative to targetRoot, such as "Panel/Item", and
        // returns null when nothing matches.
        Transform target = targetRoot.Find(path);

        if (null == target) return;

        DestroyImmediate(target.gameObject);
        Resources.UnloadUnusedAssets();
    }
}
