/*
 * An extension that shows or hides a whole scene by setting the active state of each of its root
 * GameObjects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public static class SceneExtension
{
    /// <summary>
    /// 设置场景活跃度
    /// </summary>
    public static void SetActivity(this Scene scene, bool activity)
    {
        var GameObjs = scene.GetRootGameObjects();
        for (int i = 0; i < GameObjs.Length; i++)
        {
            GameObjs[i].SetActive(activity);
        }
    }

}
