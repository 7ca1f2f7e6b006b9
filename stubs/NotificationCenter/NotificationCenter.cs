// Stands in for NotificationCenter (the Unity-wiki script): observers register a notification name;
// a post calls the method of that name, with the Notification, on the observer's GameObject, as
// SendMessage does.
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter : MonoBehaviour
{
    static NotificationCenter defaultCenter;
    readonly Dictionary<string, List<Component>> notifications = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
            defaultCenter = new GameObject("Default Notification Center").AddComponent<NotificationCenter>();
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (!notifications.TryGetValue(name, out var observers))
            notifications[name] = observers = new List<Component>();
        if (!observers.Contains(observer))
            observers.Add(observer);
    }

    /// <summary>
    /// Destroyed observers are dropped.
    /// </summary>
    public void PostNotification(Component aSender, string aName, object aData)
    {
        if (!notifications.TryGetValue(aName, out var observers))
            return;
        observers.RemoveAll(observer => observer == null);
        var notification = new Notification(aSender, aName, aData);
        foreach (var observer in observers.ToArray())
            observer.gameObject.SendMessage(aName, notification);
    }
}

public class Notification
{
    public Component sender;
    public string name;
    public object data;

    public Notification(Component aSender, string aName, object aData)
    {
        sender = aSender;
        name = aName;
        data = aData;
    }
}
