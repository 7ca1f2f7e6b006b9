/*
 * Gives each MonoBehaviour subclass T a static instance set in Awake, and in built players logs an
 * error when more than one object of type T exists.
 */
using System;
using UnityEngine;

class MultiObjectsOfSingletonBehaviourCreated<T> : Exception where T : SingletonBehaviour<T>
{
    public MultiObjectsOfSingletonBehaviourCreated()
        : base("Multi objects of Singleton Behaviour " + typeof(T) + " has been Created.") { }

    /// <summary>
    /// In the editor the check is skipped; elsewhere a duplicate is only logged, not thrown.
    /// </summary>
    public static void Check() {

        if (Application.isEditor)
        {
            return;
        }
        UnityEngine.Object[] objs = UnityEngine.Object.FindObjectsOfType(typeof(T));

        if (objs.Length > 1)
        {
            Debug.LogError("Multi objects of singleton behaviour type " + typeof(T) + " has been created." + "Count:" + objs.Length);
        }
    }
}
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    private static T _instance;

    public static T instance
    {
        get
        {
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        MultiObjectsOfSingletonBehaviourCreated<T>.Check();
        // Each Awake overwrites the instance, so the last object to wake wins; instance stays null
        // until the first Awake runs.
        _instance = (T)this;
    }
    
}
