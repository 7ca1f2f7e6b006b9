// The host side of the Unity stand-in (src never calls it): the player or a test runs frames,
// names the scenes, fills them, sets the input state that UnityEngine.Input reads, and finds the
// objects the user's input names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    public static class Host
    {
        // Unity's Mono runtime carries the Windows code pages (e.g. 936, GBK); .NET has them once
        // their provider is registered.
        static Host() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

        // Scene names by build index; SceneManager resolves names and indices through it.
        public static string[] BuildScenes = new string[0];

        // Fills a newly loaded scene, which is the active scene while it runs.
        public static Action<string> SceneBuilder;

        // Sets a behaviour's inspector references as the scene's are set (the player's scene table),
        // for a behaviour a placeholder gains when it is looked up.
        public static Action<MonoBehaviour> FillReferences;

        // A new root object standing in for a missing asset (see GameObject): a placeholder.
        public static GameObject Placeholder(string name) => new GameObject(name) { placeholder = true };

        // Turns a placeholder into an object that holds only what it is given (the scene table gives it
        // what its asset holds), so a lookup of what it lacks finds nothing; whether it was a placeholder.
        public static bool Complete(GameObject go)
        {
            bool was = go.placeholder;
            go.placeholder = false;
            return was;
        }

        // Whether the object is in a loaded scene (a prefab is in none).
        public static bool InScene(GameObject go) => go.transform.rootTransform.gameObject.sceneData != null;

        public static bool QuitRequested;

        // The platform the player reports (Application.platform).
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;

        // Root of Application's data paths and of the PlayerPrefs file.
        public static string DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UnityStandIn");

        // ---- Input state (idle by default) ----
        public static Vector3 MousePosition;
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly List<Touch> Touches = new List<Touch>();

        // A press or release counts as "Down"/"Up" during the next Tick.
        public static void SetMouseButton(int button, bool pressed) => Input.Set(Input.mouse, button, pressed);
        public static void SetKey(KeyCode key, bool pressed) => Input.Set(Input.keys, (int)key, pressed);

        // The picture held before the camera (an image file the user names); the camera sees blank frames when null.
        public static Texture2D CameraPicture;

        // The path the user gives the next file dialog (open or save) or gallery pick; null cancels.
        public static string FileAnswer;

        // The file dialog's answer, which the user gives once.
        public static string TakeFileAnswer()
        {
            string answer = FileAnswer;
            FileAnswer = null;
            return answer;
        }

        // Screen size in pixels.
        public static int ScreenWidth = 1920, ScreenHeight = 1080;

        // Each active object of the scenes with its path of names from its root ("Root/Child"), depth first.
        public static IEnumerable<(string path, GameObject go)> Objects() =>
            GameObject.ActiveObjects().Select(g => (PathOf(g.transform), g));

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<UnityEngine.Coroutine> coroutines = new List<UnityEngine.Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(UnityEngine.Object target, float due)> doomed = new List<(UnityEngine.Object, float)>();
        static bool quitSent;

        // One player frame on the calling (main) thread.
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (var b in behaviours.ToArray())
                if (b.enabledCalled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    b.Send(MonoBehaviour.Message.Start);
                }
            Each(MonoBehaviour.Message.Update);
            Resume(false);
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Remove(call)) continue;
                var method = MonoBehaviour.FindMethod(call.owner.GetType(), call.method);
                if (method != null) call.owner.Call(method);
                else Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
            }
            Each(MonoBehaviour.Message.LateUpdate);
            Each(MonoBehaviour.Message.OnGUI);
            Resume(true);
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
            {
                doomed.Remove(d);
                UnityEngine.Object.DestroyImmediate(d.target);
            }
            Input.EndFrame();
            SceneManager.RunPending();
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (var b in behaviours.ToArray()) b.Send(MonoBehaviour.Message.OnApplicationQuit);
            }
        }

        static void Each(MonoBehaviour.Message message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.enabledCalled && b.started && !b.destroyed) b.Send(message);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        // Destroys every object and scene, forgets loaded placeholders, resets Time and Input; for tests.
        public static void Reset()
        {
            foreach (var root in SceneManager.AllRoots().ToList()) UnityEngine.Object.DestroyImmediate(root);
            SceneManager.Clear();
            Resources.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            Time.Reset();
            Input.Reset();
            MousePosition = default;
            Axes.Clear();
            Touches.Clear();
            CameraPicture = null;
            FileAnswer = null;
            QuitRequested = quitSent = false;
            Platform = RuntimePlatform.WindowsPlayer;
        }

        internal static void ScheduleDestroy(UnityEngine.Object target, float due) => doomed.Add((target, due));

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        internal static void Forget(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour, null);
            behaviours.Remove(behaviour);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, behaviour));
        }
    }
}
