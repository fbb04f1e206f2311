// Stand-in for Unity's engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy).
// There is no Java VM: a Java class is the C# type whose full name is the Java class name (a nested
// class's "$" read as "+"), looked up in the loaded assemblies (the app's stubs/Android holds them),
// and calls reach its public methods by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type javaClass;
        internal readonly object instance;

        /// <summary>Constructs an object of the Java class with these arguments.</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = FindClass(className);
            instance = Activator.CreateInstance(javaClass, JavaArgs(args));
        }

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args) => JavaBridge.Call(javaClass, instance, methodName, JavaArgs(args));
        public T Call<T>(string methodName, params object[] args) => FromJava<T>(JavaBridge.Call(javaClass, instance, methodName, JavaArgs(args)));
        public T CallStatic<T>(string methodName, params object[] args) => FromJava<T>(JavaBridge.Call(javaClass, null, methodName, JavaArgs(args)));
        public void Dispose() { }

        internal static Type FindClass(string className)
        {
            string name = className.Replace('/', '.').Replace('$', '+');
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            return t ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        /// <summary>Java objects go over as themselves; everything else as it is.</summary>
        static object[] JavaArgs(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray();

        /// <summary>An object asked for as AndroidJavaObject comes back wrapped; strings and numbers as themselves.</summary>
        static T FromJava<T>(object result)
        {
            if (result == null) return default;
            if (typeof(T) == typeof(AndroidJavaObject) && !(result is AndroidJavaObject)) result = new AndroidJavaObject(result.GetType(), result);
            return (T)JavaBridge.Convert(result, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }

    /// <summary>A C# object implementing a Java interface: the Java side calls its methods by name through Invoke.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }

        /// <summary>Runs the proxy's public method of that name that takes these arguments, and gives its result.</summary>
        public virtual object Invoke(string methodName, params object[] args) => JavaBridge.Call(GetType(), this, methodName, args ?? new object[0]);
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
                object[] converted = ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                try { return m.Invoke(target, converted); }
                catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + type.FullName);
        }

        static bool Fits(object arg, Type t)
        {
            if (arg == null) return !t.IsValueType;
            return t.IsInstanceOfType(arg) || (arg is IConvertible && (t.IsPrimitive || t == typeof(string)));
        }

        internal static object Convert(object arg, Type t)
        {
            if (arg == null || t.IsInstanceOfType(arg)) return arg;
            return System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
