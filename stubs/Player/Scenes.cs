// The player's scene table: which behaviours each scene of the program holds (the Unity scene files
// are not in the repo), and how a loaded scene is filled. Build indices follow CCSceneEnum.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

public static class Scenes
{
    public static readonly string[] BuildScenes =
        { "Scene_Login", "Scene_Home", "Scene_Draw", "Scene_FactoryMain", "DrawAnyFrameBootstrap" };

    static readonly Dictionary<string, Type[]> Roots = new Dictionary<string, Type[]>
    {
        { "Scene_Login", new[] { typeof(InitPath), typeof(InitParaConfig), typeof(ForeverManager), typeof(CCLoginRoot), typeof(Scene_Login) } },
        { "Scene_Home", new[] { typeof(HomeBootstrap) } },
        { "Scene_Draw", new[] { typeof(DrawBootstrap) } },
        { "Scene_FactoryMain", new[] { typeof(CCMainRoot) } },
        // The sunroom editor: the code names no scene for it.
        { "DrawAnyFrameBootstrap", new[] { typeof(DrawAnyFrameBootstrap) } },
    };

    /// <summary>Asks for a scene by name or build index; it loads at the end of the next frame.</summary>
    public static bool Load(string nameOrIndex)
    {
        Host.BuildScenes = BuildScenes;
        Host.SceneBuilder = Build;
        string name = int.TryParse(nameOrIndex, out int index) && index >= 0 && index < BuildScenes.Length
            ? BuildScenes[index] : nameOrIndex;
        if (!Roots.ContainsKey(name)) return false;
        SceneManager.LoadScene(name);
        return true;
    }

    /// <summary>
    /// Fills a newly loaded scene: one object per root behaviour, their inspector references set,
    /// then woken; then one object per view type that each context binds to a mediator.
    /// </summary>
    static void Build(string name)
    {
        var scene = new List<MonoBehaviour>();
        var roots = Roots[name].Select(t => Create(t, null)).ToList();
        Wake(roots, scene);
        foreach (var cv in roots.OfType<ContextView>().ToList())
        {
            // A view that a root's reference already brought into the scene is not made twice.
            if (cv.context is MVCSContext context)
                Wake(context.mediationBinder.BoundViews.Where(t => !scene.Any(b => b.GetType() == t))
                    .Select(t => Create(t, cv.transform)).ToList(), scene);
        }
    }

    static MonoBehaviour Create(Type type, Transform parent)
    {
        var go = new GameObject(type.Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return (MonoBehaviour)go.AddComponent(type);
    }

    static void Wake(List<MonoBehaviour> made, List<MonoBehaviour> scene)
    {
        int first = scene.Count;
        scene.AddRange(made);
        for (int i = first; i < scene.Count; i++) Fill(scene[i], scene);
        for (int i = first; i < scene.Count; i++) scene[i].gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets what a scene's inspector would: each null public or [SerializeField] field gets the
    /// program's behaviour of its type already in the scene, else a blank object of its type;
    /// strings, arrays and lists come empty, as Unity's serializer leaves them.
    /// </summary>
    static void Fill(MonoBehaviour b, List<MonoBehaviour> scene)
    {
        for (var t = b.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.GetValue(b) != null) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = Blank(f.FieldType, f.Name, b, scene);
                if (value != null) f.SetValue(b, value);
            }
        }
    }

    static object Blank(Type type, string name, MonoBehaviour owner, List<MonoBehaviour> scene)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType && !type.IsAbstract) return Activator.CreateInstance(type);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == typeof(CCLoginRoot).Assembly)
        {
            var found = scene.FirstOrDefault(type.IsInstanceOfType);
            if (found != null) return found;
            var made = Create(type, owner.transform);
            scene.Add(made);
            return made;
        }
        if (type == typeof(GameObject)) return Child(name, owner);
        if (type == typeof(Transform)) return Child(name, owner).transform;
        if (typeof(Component).IsAssignableFrom(type)) return Child(name, owner).AddComponent(type);
        return Activator.CreateInstance(type, true);
    }

    static GameObject Child(string name, MonoBehaviour owner)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go;
    }
}
