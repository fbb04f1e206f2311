// Stand-in for XLua's reflection path: the Lua side of any C# type (class table CS.A.B.Type and
// instance metatable), its members found by reflection on first use and cached in the type's tables,
// overloads picked by argument count and types, extension methods of [LuaCallCSharp] static classes,
// events (obj:evt('+', f)), and delegates of any type built over a Lua function.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class ObjectTranslator
    {
        /// <summary>Registry references of one type's Lua tables.</summary>
        public class TypeTables
        {
            public Type type;
            public int methods, meta, getters, setters, cls, clsMeta, clsGetters, clsSetters;
        }

        readonly Dictionary<Type, TypeTables> typeTables = new Dictionary<Type, TypeTables>();
        readonly Dictionary<KeyValuePair<IntPtr, Type>, WeakReference<Delegate>> delegateCache = new Dictionary<KeyValuePair<IntPtr, Type>, WeakReference<Delegate>>();

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static HashSet<string> namespaces;
        static int namespacesAssemblyCount;
        static bool referencesLoaded;
        static Dictionary<string, List<MethodInfo>> extensionMethods;
        static readonly Dictionary<Type, Func<LuaFunction, Delegate>> delegateFactories = new Dictionary<Type, Func<LuaFunction, Delegate>>();

        const BindingFlags InstanceFlags = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags StaticFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        /// <summary>The type's tables, made (and filled by its wrap, if it has one) on first use.</summary>
        public TypeTables GetTypeInfo(IntPtr L, Type type)
        {
            TypeTables ti;
            if (typeTables.TryGetValue(type, out ti))
            {
                return ti;
            }
            ti = new TypeTables { type = type };
            typeTables[type] = ti;
            LuaAPI.lua_checkstack(L, 12);
            ti.methods = NewTable(L);
            ti.meta = NewTable(L);
            ti.getters = NewTable(L);
            ti.setters = NewTable(L);
            ti.cls = NewTable(L);
            ti.clsMeta = NewTable(L);
            ti.clsGetters = NewTable(L);
            ti.clsSetters = NewTable(L);

            LuaAPI.lua_getref(L, ti.meta);
            SetField(L, "__gc", gcFunction, false);
            SetField(L, "__tostring", toStringFunction, true);
            if (type.IsValueType && !type.IsEnum)
            {
                SetField(L, "__eq", equalsFunction, true);
            }
            if (IsDelegateType(type))
            {
                MethodBase[] invoke = { type.GetMethod("Invoke") };
                SetField(L, "__call", l => CallOverloads(l, invoke, 1, type.Name), true);
            }
            LuaAPI.lua_getref(L, ti.methods);
            LuaAPI.lua_getref(L, ti.getters);
            LuaAPI.lua_getref(L, ti.setters);
            PushFunction(L, l => InstanceGet(l, ti));
            PushFunction(L, l => InstanceSet(l, ti));
            CallHelper(L, helperObjMeta, 6);

            LuaAPI.lua_getref(L, ti.cls);
            LuaAPI.lua_getref(L, ti.clsMeta);
            ConstructorInfo[] ctors = type.GetConstructors();
            SetField(L, "__call", l => Construct(l, ti.type, ctors), true);
            LuaAPI.lua_getref(L, ti.clsGetters);
            LuaAPI.lua_getref(L, ti.clsSetters);
            PushFunction(L, l => ClassGet(l, ti));
            PushFunction(L, l => ClassSet(l, ti));
            CallHelper(L, helperClsMeta, 6);

            LuaAPI.lua_getref(L, ti.cls);
            LuaAPI.lua_pushstring(L, "UnderlyingSystemType");
            Push(L, type);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pop(L, 1);

            Action<IntPtr> wrap;
            if (delayWraps.TryGetValue(type, out wrap))
            {
                wrap(L);
            }
            return ti;
        }

        static int NewTable(IntPtr L)
        {
            LuaAPI.lua_newtable(L);
            return LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
        }

        /// <summary>Sets t[name] = f on the table on top of the stack.</summary>
        void SetField(IntPtr L, string name, lua_CSFunction f, bool wrapped)
        {
            LuaAPI.lua_pushstring(L, name);
            if (wrapped)
            {
                PushFunction(L, f);
            }
            else
            {
                PushRawFunction(L, f);
            }
            LuaAPI.lua_rawset(L, -3);
        }

        /// <summary>Stores f under key in the table (by reference) and leaves f on the stack.</summary>
        void CacheFunction(IntPtr L, int table, string key, lua_CSFunction f)
        {
            PushFunction(L, f);
            LuaAPI.lua_getref(L, table);
            LuaAPI.lua_pushstring(L, key);
            LuaAPI.lua_pushvalue(L, -3);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pop(L, 1);
        }

        // ---- CS.A.B.Type ----

        int FindName(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            Type t = FindType(name);
            if (t != null)
            {
                PushClass(L, t);
            }
            else if (IsNamespace(name))
            {
                LuaAPI.lua_pushboolean(L, true);
            }
            else
            {
                LuaAPI.lua_pushnil(L);
            }
            return 1;
        }

        static Type FindType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t))
            {
                return t;
            }
            t = SearchType(name);
            if (t == null && !referencesLoaded)
            {
                referencesLoaded = true;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                    {
                        try { Assembly.Load(r); } catch (Exception) { }
                    }
                }
                t = SearchType(name);
            }
            typeCache[name] = t;
            return t;
        }

        static Type SearchType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        static IEnumerable<Type> LoadedTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static bool IsNamespace(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (namespaces == null || namespacesAssemblyCount != assemblies.Length)
            {
                namespacesAssemblyCount = assemblies.Length;
                namespaces = new HashSet<string>();
                foreach (Type t in assemblies.SelectMany(LoadedTypes))
                {
                    for (string ns = t.Namespace; !string.IsNullOrEmpty(ns) && namespaces.Add(ns);)
                    {
                        int dot = ns.LastIndexOf('.');
                        ns = dot < 0 ? null : ns.Substring(0, dot);
                    }
                }
            }
            return namespaces.Contains(name);
        }

        static List<MethodInfo> ExtensionMethods(string name)
        {
            if (extensionMethods == null)
            {
                extensionMethods = new Dictionary<string, List<MethodInfo>>();
                Assembly xlua = typeof(LuaCallCSharpAttribute).Assembly;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a != xlua && !a.GetReferencedAssemblies().Any(r => r.FullName == xlua.FullName))
                    {
                        continue;
                    }
                    foreach (Type t in LoadedTypes(a))
                    {
                        if (!t.IsAbstract || !t.IsSealed || !t.IsDefined(typeof(LuaCallCSharpAttribute), false))
                        {
                            continue;
                        }
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (m.IsDefined(typeof(ExtensionAttribute), false) && !m.ContainsGenericParameters)
                            {
                                List<MethodInfo> list;
                                if (!extensionMethods.TryGetValue(m.Name, out list))
                                {
                                    extensionMethods[m.Name] = list = new List<MethodInfo>();
                                }
                                list.Add(m);
                            }
                        }
                    }
                }
            }
            List<MethodInfo> found;
            extensionMethods.TryGetValue(name, out found);
            return found;
        }

        // ---- members ----

        /// <summary>The plain (unindexed) property or the field among the members of one name.</summary>
        static void DataMember(MemberInfo[] members, out PropertyInfo prop, out FieldInfo field)
        {
            prop = members.OfType<PropertyInfo>().FirstOrDefault(p => p.GetIndexParameters().Length == 0);
            field = members.OfType<FieldInfo>().FirstOrDefault();
        }

        int InstanceGet(IntPtr L, TypeTables ti)
        {
            object o = FastGetCSObj(L, 1);
            if (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
            {
                IList list = o as IList;
                Push(L, list != null ? list[(int)LuaAPI.lua_toint64(L, 2)] : null);
                return 1;
            }
            string key = LuaAPI.lua_tostring(L, 2);
            if (key == null)
            {
                LuaAPI.lua_pushnil(L);
                return 1;
            }
            Type type = ti.type;
            MemberInfo[] members = type.GetMember(key, InstanceFlags);
            PropertyInfo prop;
            FieldInfo field;
            DataMember(members, out prop, out field);
            if (prop != null || field != null)
            {
                AddAccessors(L, ti.getters, ti.setters, key, prop, field, false);
                Push(L, prop != null ? prop.GetValue(o) : field.GetValue(o));
                return 1;
            }
            EventInfo ev = members.OfType<EventInfo>().FirstOrDefault();
            if (ev != null)
            {
                CacheFunction(L, ti.methods, key, l => EventCall(l, ev, FastGetCSObj(l, 1), 2));
                return 1;
            }
            var methods = members.OfType<MethodInfo>().Where(m => !m.ContainsGenericParameters).Cast<MethodBase>().ToList();
            List<MethodInfo> extensions = ExtensionMethods(key);
            if (extensions != null)
            {
                methods.AddRange(extensions.Where(m => m.GetParameters()[0].ParameterType.IsAssignableFrom(type)));
            }
            if (methods.Count == 0)
            {
                LuaAPI.lua_pushnil(L);
                return 1;
            }
            MethodBase[] overloads = methods.ToArray();
            CacheFunction(L, ti.methods, key, l => CallOverloads(l, overloads, 1, key));
            return 1;
        }

        int InstanceSet(IntPtr L, TypeTables ti)
        {
            object o = FastGetCSObj(L, 1);
            string key = LuaAPI.lua_tostring(L, 2);
            MemberInfo[] members = key == null ? new MemberInfo[0] : ti.type.GetMember(key, InstanceFlags);
            PropertyInfo prop;
            FieldInfo field;
            DataMember(members, out prop, out field);
            if (prop == null && field == null)
            {
                return LuaAPI.luaL_error(L, "no such member " + key + " in " + ti.type.FullName);
            }
            AddAccessors(L, ti.getters, ti.setters, key, prop, field, false);
            return SetMember(L, prop, field, o, 3);
        }

        int ClassGet(IntPtr L, TypeTables ti)
        {
            string key = LuaAPI.lua_tostring(L, 1);
            if (key == null)
            {
                LuaAPI.lua_pushnil(L);
                return 1;
            }
            Type type = ti.type;
            MemberInfo[] members = type.GetMember(key, StaticFlags);
            PropertyInfo prop;
            FieldInfo field;
            DataMember(members, out prop, out field);
            // Enum values are found only by name here, and __CastFrom, which XLua gives enum
            // classes for turning a number or string into a value, gives nil.
            if (field != null && type.IsEnum)
            {
                LuaAPI.lua_getref(L, ti.cls);
                LuaAPI.lua_pushstring(L, key);
                Push(L, field.GetValue(null));
                LuaAPI.lua_pushvalue(L, -1);
                LuaAPI.lua_insert(L, -4);
                LuaAPI.lua_rawset(L, -3);
                LuaAPI.lua_pop(L, 1);
                return 1;
            }
            if (prop != null || field != null)
            {
                AddAccessors(L, ti.clsGetters, ti.clsSetters, key, prop, field, true);
                Push(L, prop != null ? prop.GetValue(null) : field.GetValue(null));
                return 1;
            }
            EventInfo ev = members.OfType<EventInfo>().FirstOrDefault();
            MethodBase[] methods = members.OfType<MethodInfo>().Where(m => !m.ContainsGenericParameters).ToArray();
            Type nested = type.GetNestedType(key);
            if (nested != null)
            {
                PushClass(L, nested);
            }
            else if (ev != null)
            {
                PushFunction(L, l => EventCall(l, ev, null, 1));
            }
            else if (methods.Length > 0)
            {
                PushFunction(L, l => CallOverloads(l, methods, 1, key));
            }
            else
            {
                LuaAPI.lua_pushnil(L);
                return 1;
            }
            LuaAPI.lua_getref(L, ti.cls);
            LuaAPI.lua_pushstring(L, key);
            LuaAPI.lua_pushvalue(L, -3);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pop(L, 1);
            return 1;
        }

        int ClassSet(IntPtr L, TypeTables ti)
        {
            string key = LuaAPI.lua_tostring(L, 1);
            MemberInfo[] members = key == null ? new MemberInfo[0] : ti.type.GetMember(key, StaticFlags);
            PropertyInfo prop;
            FieldInfo field;
            DataMember(members, out prop, out field);
            if (prop == null && field == null)
            {
                return LuaAPI.luaL_error(L, "no such static member " + key + " in " + ti.type.FullName);
            }
            AddAccessors(L, ti.clsGetters, ti.clsSetters, key, prop, field, true);
            return SetMember(L, prop, field, null, 2);
        }

        /// <summary>Caches a getter and setter for the field or property. Instance ones take the object
        /// first; static ones take nothing, or the value.</summary>
        void AddAccessors(IntPtr L, int getters, int setters, string key, PropertyInfo prop, FieldInfo field, bool isStatic)
        {
            int valueIdx = isStatic ? 1 : 2;
            CacheFunction(L, getters, key, l =>
            {
                object o = isStatic ? null : FastGetCSObj(l, 1);
                Push(l, prop != null ? prop.GetValue(o) : field.GetValue(o));
                return 1;
            });
            CacheFunction(L, setters, key, l => SetMember(l, prop, field, isStatic ? null : FastGetCSObj(l, 1), valueIdx));
            LuaAPI.lua_pop(L, 2);
        }

        int SetMember(IntPtr L, PropertyInfo prop, FieldInfo field, object o, int valueIdx)
        {
            Type t = prop != null ? prop.PropertyType : field.FieldType;
            if (prop != null ? prop.GetSetMethod() == null : (field.IsInitOnly || field.IsLiteral))
            {
                return LuaAPI.luaL_error(L, (prop != null ? prop.Name : field.Name) + " is read-only");
            }
            if (Score(L, valueIdx, t) == 0)
            {
                return LuaAPI.luaL_error(L, "invalid value for " + (prop != null ? prop.Name : field.Name) + ", " + t.Name + " expected");
            }
            object v = GetObject(L, valueIdx, t);
            if (prop != null)
            {
                prop.SetValue(o, v);
            }
            else
            {
                field.SetValue(o, v);
            }
            return 0;
        }

        int EventCall(IntPtr L, EventInfo ev, object target, int opIdx)
        {
            string op = LuaAPI.lua_tostring(L, opIdx);
            var handler = (Delegate)GetObject(L, opIdx + 1, ev.EventHandlerType);
            if (op == "+")
            {
                ev.AddEventHandler(target, handler);
            }
            else if (op == "-")
            {
                ev.RemoveEventHandler(target, handler);
            }
            else
            {
                return LuaAPI.luaL_error(L, "event " + ev.Name + ": '+' or '-' expected");
            }
            return 0;
        }

        // ---- calls ----

        static bool IsParams(ParameterInfo p)
        {
            return p.ParameterType.IsArray && p.IsDefined(typeof(ParamArrayAttribute), false);
        }

        static bool IsOut(ParameterInfo p)
        {
            return p.IsOut && p.ParameterType.IsByRef;
        }

        /// <summary>How well the Lua values from first to top fit the parameters; -1 if they don't.</summary>
        int Match(IntPtr L, ParameterInfo[] ps, int first, int top)
        {
            int score = 1000, li = first;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                if (IsOut(p))
                {
                    continue;
                }
                if (i == ps.Length - 1 && IsParams(p))
                {
                    for (; li <= top; li++)
                    {
                        int s = Score(L, li, p.ParameterType.GetElementType());
                        if (s == 0) return -1;
                        score += s;
                    }
                    return score - 1;
                }
                if (li > top)
                {
                    if (!p.IsOptional) return -1;
                    score -= 1;
                    continue;
                }
                int sc = Score(L, li++, p.ParameterType);
                if (sc == 0) return -1;
                score += sc;
            }
            return li > top ? score : -1;
        }

        object[] ConvertArgs(IntPtr L, ParameterInfo[] ps, int first, int top)
        {
            var args = new object[ps.Length];
            int li = first;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                Type t = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (IsOut(p))
                {
                    args[i] = t.IsValueType ? Activator.CreateInstance(t) : null;
                }
                else if (i == ps.Length - 1 && IsParams(p))
                {
                    Type elem = t.GetElementType();
                    Array rest = Array.CreateInstance(elem, Math.Max(0, top - li + 1));
                    for (int j = 0; li <= top; j++, li++)
                    {
                        rest.SetValue(GetObject(L, li, elem), j);
                    }
                    args[i] = rest;
                }
                else if (li > top)
                {
                    object d = p.HasDefaultValue ? p.DefaultValue : null;
                    args[i] = d != null && t.IsEnum ? Enum.ToObject(t, d) : d ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
                }
                else
                {
                    object v = GetObject(L, li++, t);
                    args[i] = v == null && t.IsValueType ? Activator.CreateInstance(t) : v;
                }
            }
            return args;
        }

        /// <summary>
        /// Calls the best fitting of the methods with the Lua values from first on (an instance
        /// method takes its object from first). Pushes the result, then ref and out values.
        /// </summary>
        int CallOverloads(IntPtr L, MethodBase[] methods, int first, string name)
        {
            int top = LuaAPI.lua_gettop(L);
            MethodBase best = null;
            int bestScore = -1;
            foreach (MethodBase m in methods)
            {
                bool self = !m.IsStatic && !(m is ConstructorInfo);
                if (self && (first > top || Score(L, first, m.DeclaringType) == 0))
                {
                    continue;
                }
                int score = Match(L, m.GetParameters(), self ? first + 1 : first, top);
                if (score > bestScore)
                {
                    best = m;
                    bestScore = score;
                }
            }
            if (best == null)
            {
                return LuaAPI.luaL_error(L, "invalid arguments to " + name);
            }
            bool hasSelf = !best.IsStatic && !(best is ConstructorInfo);
            object target = hasSelf ? FastGetCSObj(L, first) : null;
            ParameterInfo[] ps = best.GetParameters();
            object[] args = ConvertArgs(L, ps, hasSelf ? first + 1 : first, top);
            object ret = best is ConstructorInfo ? ((ConstructorInfo)best).Invoke(args) : best.Invoke(target, args);
            int n = 0;
            if (!(best is MethodInfo) || ((MethodInfo)best).ReturnType != typeof(void))
            {
                Push(L, ret);
                n++;
            }
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i].ParameterType.IsByRef)
                {
                    Push(L, args[i]);
                    n++;
                }
            }
            return n;
        }

        int Construct(IntPtr L, Type type, ConstructorInfo[] ctors)
        {
            if (type.IsValueType && LuaAPI.lua_gettop(L) == 1)
            {
                Push(L, Activator.CreateInstance(type));
                return 1;
            }
            return CallOverloads(L, ctors, 2, type.FullName + " constructor");
        }

        // ---- delegates ----

        /// <summary>A delegate of type t calling the Lua function at idx; the same function and type
        /// give the same delegate while it lives (so events can remove it).</summary>
        Delegate GetDelegate(IntPtr L, int idx, Type t)
        {
            var key = new KeyValuePair<IntPtr, Type>(LuaAPI.lua_topointer(L, idx), t);
            WeakReference<Delegate> weak;
            Delegate d;
            if (delegateCache.TryGetValue(key, out weak) && weak.TryGetTarget(out d))
            {
                return d;
            }
            LuaAPI.lua_pushvalue(L, idx);
            var fn = new LuaFunction(LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX), luaEnv);
            d = DelegateFactory(t)(fn);
            if (delegateCache.Count > 256 && delegateCache.Count % 256 == 0)
            {
                foreach (var dead in delegateCache.Where(p => !p.Value.TryGetTarget(out _)).Select(p => p.Key).ToList())
                {
                    delegateCache.Remove(dead);
                }
            }
            delegateCache[key] = new WeakReference<Delegate>(d);
            return d;
        }

        /// <summary>Builds, once per delegate type, fn => (args) => fn.InvokeForDelegate(args, returnType).</summary>
        static Func<LuaFunction, Delegate> DelegateFactory(Type t)
        {
            Func<LuaFunction, Delegate> factory;
            if (delegateFactories.TryGetValue(t, out factory))
            {
                return factory;
            }
            MethodInfo invoke = t.GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            ParameterExpression fn = Expression.Parameter(typeof(LuaFunction), "fn");
            Expression call = Expression.Call(fn, typeof(LuaFunction).GetMethod("InvokeForDelegate"),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))),
                Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            factory = Expression.Lambda<Func<LuaFunction, Delegate>>(Expression.Lambda(t, body, ps), fn).Compile();
            delegateFactories[t] = factory;
            return factory;
        }
    }
}
