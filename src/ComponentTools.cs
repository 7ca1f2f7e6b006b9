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
}
