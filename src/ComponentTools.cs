using System.Collections.Generic;
using UnityEngine;

public static class ComponentTools
{
    /// <summary>
    /// Returns the object's component of type T, adding one first when it has none.
    /// </summary>
    public static T CheckComponent<T>(this GameObject target) where T : Component
    {
        T component = target.GetComponent<T>();
        if (component == null)
        {
            component = target.AddComponent<T>();
        }
        return component;
    }

    public static T CheckComponent<T>(this Component target) where T : Component
    {
        return target.gameObject.CheckComponent<T>();
    }

    /// <summary>
    /// The transform's direct children, in sibling order.
    /// </summary>
    public static List<Transform> GetChildCollection(this Transform target)
    {
        var children = new List<Transform>();
        for (int i = 0; i < target.childCount; i++)
        {
            children.Add(target.GetChild(i));
        }
        return children;
    }
}
