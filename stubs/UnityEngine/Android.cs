// Stand-in for Unity's engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy); the shapes only, calls are not wired yet.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => throw NotWired();
        public T Call<T>(string methodName, params object[] args) => throw NotWired();
        public T CallStatic<T>(string methodName, params object[] args) => throw NotWired();
        public void Dispose() { }

        internal Exception NotWired() => new NotImplementedException("the Java side of " + className + " is not wired in the engine stand-in yet");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }
}
