// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject: there is no Java VM on this player,
// so each call is logged (Debug.Log) and returns a default value (a Java object comes back as a
// stand-in named after the member that gave it).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Log("new", args);
        }

        // A Java class, or an object the VM handed back: made without a call.
        private protected AndroidJavaObject(string className) => this.className = className;

        T Blank<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default;

        void Log(string member, object[] args) =>
            Debug.Log("Android " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")"));

        public void Call(string methodName, params object[] args) => Log(methodName, args);
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return Blank<T>(methodName); }
        public T Get<T>(string fieldName) { Log(fieldName, null); return Blank<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { Log(fieldName, null); return Blank<T>(fieldName); }
        public void CallStatic(string methodName, params object[] args) => Log(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return Blank<T>(methodName); }
        public void Dispose() { }
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
