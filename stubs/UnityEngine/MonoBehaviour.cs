// Stands in for UnityEngine.MonoBehaviour: the base of scripts. Its messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit) are found by reflection and
// sent by the object model and UnityStandIn.Host; coroutines and Invoke run on the host's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only these messages are ever sent here, so FixedUpdate and the physics and collision
        /// messages that Unity sends to scripts never run.
        /// </summary>
        internal enum Message { Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit }

        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        [NonSerialized] internal bool awoken, enabledCalled, started;

        internal void Send(Message message)
        {
            MethodInfo[] methods;
            lock (messages)
                if (!messages.TryGetValue(GetType(), out methods))
                    messages[GetType()] = methods = Array.ConvertAll(Enum.GetNames(typeof(Message)), n => FindMethod(GetType(), n));
            var method = methods[(int)message];
            if (method != null) Call(method);
        }

        internal void Call(MethodInfo method)
        {
            try
            {
                if (method.Invoke(this, null) is IEnumerator routine && method.Name == nameof(Message.Start)) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // An instance method of the script's own classes, of any access, without parameters.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        internal void WakeUp()
        {
            if (!awoken)
            {
                awoken = true;
                Send(Message.Awake);
            }
            if (enabled && !enabledCalled && !destroyed && go.activeInHierarchy)
            {
                enabledCalled = true;
                Send(Message.OnEnable);
            }
        }

        internal void Sleep()
        {
            Host.StopCoroutines(this, null);
            if (!enabledCalled) return;
            enabledCalled = false;
            Send(Message.OnDisable);
        }

        internal void Retire()
        {
            if (awoken) Send(Message.OnDestroy);
            Host.Forget(this);
        }

        internal override void EnabledChanged()
        {
            if (!awoken || destroyed || go == null || !go.activeInHierarchy) return;
            if (enabled) WakeUp();
            else if (enabledCalled)
            {
                enabledCalled = false;
                Send(Message.OnDisable);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var method = FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Begin((IEnumerator)method.Invoke(this, null), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine, methodName);
            coroutine.Step();
            if (!coroutine.done) Host.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, methodName);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() => Host.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Frames are not split into fixed steps here: it resumes on the next frame.
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // A yield instruction that waits while keepWaiting is true (WWW is one).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        int sinceFrame;
        float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        // End-of-frame waits resume after LateUpdate; the others from the next frame on.
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waitingFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= sinceFrame) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Time.time >= until;
                case Coroutine c: return c.done;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        // Runs until the next yield that waits; an exception ends the coroutine and is logged.
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                sinceFrame = Time.frameCount;
                if (waitingFor is WaitForSeconds wait) until = Time.time + wait.seconds;
                return;
            }
        }
    }
}
