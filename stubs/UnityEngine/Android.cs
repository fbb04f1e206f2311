// Stand-in for Unity's engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy).
// There is no Java VM: a Java class is the C# type whose full name is the Java class name, looked up
// in the loaded assemblies (the app's stubs/Android holds them), and calls reach its public methods by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly Type javaClass;
        internal readonly object instance;

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args) => JavaBridge.Call(javaClass, instance, methodName, args);
        public T Call<T>(string methodName, params object[] args) => FromJava<T>(JavaBridge.Call(javaClass, instance, methodName, args));
        public T CallStatic<T>(string methodName, params object[] args) => FromJava<T>(JavaBridge.Call(javaClass, null, methodName, args));

        internal static Type FindClass(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            return t ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        /// <summary>An object asked for as AndroidJavaObject comes back wrapped; strings as themselves.</summary>
        static T FromJava<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && result != null) result = new AndroidJavaObject(result.GetType(), result);
            return (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }

    /// <summary>A C# object implementing a Java interface: the Java side calls its methods by name through Invoke.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        /// <summary>Runs the proxy's public method of that name that takes these arguments, and gives its result.</summary>
        public object Invoke(string methodName, params object[] args) => JavaBridge.Call(GetType(), this, methodName, args);
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    static class JavaBridge
    {
        /// <summary>Calls the public method (static when target is null) whose parameters take the arguments.</summary>
        internal static object Call(Type type, object target, string methodName, object[] args)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags).Where(m => m.Name == methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length || !ps.Select((p, i) => Fits(args[i], p.ParameterType)).All(ok => ok)) continue;
                try { return m.Invoke(target, args); }
                catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + type.FullName);
        }

        static bool Fits(object arg, Type t) => arg == null ? !t.IsValueType : t.IsInstanceOfType(arg);
    }
}
