// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject: there is no Java VM on this player,
// so calls return default values (a Java object comes back as a blank stand-in).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static T Blank<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Blank<T>();
        public T Get<T>(string fieldName) => Blank<T>();
        public T GetStatic<T>(string fieldName) => Blank<T>();
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Blank<T>();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
