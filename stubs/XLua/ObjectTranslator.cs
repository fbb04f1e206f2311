// Stand-in for XLua's ObjectTranslator and ObjectTranslatorPool: moves values between C# and Lua.
// C# objects become userdata (one per object while Lua holds it; enums one per value, so equal
// values compare equal; structs a fresh copy each push). Every C# function given to Lua is called
// through one native entry (Dispatch) wrapped in a small Lua function: a managed function reports an
// error by pushing the message and returning -1 (or by throwing), and the Lua wrapper raises it, so
// no Lua error is ever raised from managed code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        public void Remove(IntPtr L)
        {
            translators.Remove(L);
        }

        /// <summary>The translator of the state that L (a main state or one of its coroutines) belongs to.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            ObjectTranslator t;
            if (translators.TryGetValue(L, out t))
            {
                return t;
            }
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, 1); // LUA_RIDX_MAINTHREAD
            IntPtr main = LuaAPI.lua_tothread(L, -1);
            LuaAPI.lua_pop(L, 1);
            translators.TryGetValue(main, out t);
            return t;
        }
    }

    public partial class ObjectTranslator
    {
        const int MAGIC = 0x41554C58;

        static readonly List<lua_CSFunction> functions = new List<lua_CSFunction>();
        static readonly Stack<int> freeFunctionIds = new Stack<int>();
        static readonly IntPtr sentinel = Marshal.AllocHGlobal(8);
        static readonly unsafe IntPtr dispatchPtr = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, int>)&Dispatch;

        internal readonly LuaEnv luaEnv;
        internal int helperWrap, helperObjMeta, helperClsMeta, helperGet, helperPreload, helperError;
        int udCache;

        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeIds = new Stack<int>();
        readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(new IdentityOrValueComparer());
        readonly List<int> ownFunctionIds = new List<int>();
        readonly Dictionary<Type, Action<IntPtr>> delayWraps = new Dictionary<Type, Action<IntPtr>>();
        readonly Dictionary<Type, Func<int, LuaEnv, LuaBase>> bridgeCreators = new Dictionary<Type, Func<int, LuaEnv, LuaBase>>();
        lua_CSFunction gcFunction, toStringFunction, equalsFunction;

        /// <summary>Filled by the generated code (src/XLua/Gen): wraps and interface bridges.</summary>
        partial void InitGenerated();

        public ObjectTranslator(LuaEnv env)
        {
            luaEnv = env;
            gcFunction = Collect;
            toStringFunction = ObjectToString;
            equalsFunction = ObjectEquals;
            InitGenerated();
        }

        /// <summary>A wrap's __Register, run when Lua first uses the type.</summary>
        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            delayWraps[type] = loader;
        }

        /// <summary>Makes a Lua table convertible to the interface through the bridge's __Create.</summary>
        public void AddInterfaceBridgeCreator(Type type, Func<int, LuaEnv, LuaBase> creator)
        {
            bridgeCreators[type] = creator;
        }

        const string Bootstrap = @"
local SENT, log, find, searcher = ...
local error, select, rawget, rawset, setmetatable, tostring, type, concat = error, select, rawget, rawset, setmetatable, tostring, type, table.concat
local function check(...)
  if ... == SENT then local _, m = ...; error(m, 2) end
  return ...
end
local function wrap(raw) return function(...) return check(raw(...)) end end
log, find, searcher = wrap(log), wrap(find), wrap(searcher)
local H = {wrap = wrap, udcache = setmetatable({}, {__mode = 'v'})}
function H.objmeta(mt, methods, getters, setters, getfb, setfb)
  mt.__index = function(o, k)
    local v = methods[k]
    if v ~= nil then return v end
    v = getters[k]
    if v ~= nil then return v(o) end
    return getfb(o, k)
  end
  mt.__newindex = function(o, k, v)
    local s = setters[k]
    if s ~= nil then s(o, v) else setfb(o, k, v) end
  end
end
function H.clsmeta(cls, mt, getters, setters, getfb, setfb)
  mt.__index = function(t, k)
    local g = getters[k]
    if g ~= nil then return g() end
    return getfb(k)
  end
  mt.__newindex = function(t, k, v)
    local s = setters[k]
    if s ~= nil then s(v) else setfb(k, v) end
  end
  setmetatable(cls, mt)
end
function H.get(t, k) return t[k] end
function H.preload(name, f) package.preload[name] = f end
function H.err(m)
  if type(m) ~= 'string' then m = tostring(m) end
  return debug.traceback(m, 2)
end
local function ns(path)
  return setmetatable({}, {__index = function(t, k)
    if type(k) ~= 'string' then return nil end
    local full = path and path .. '.' .. k or k
    local v = find(full)
    if v == true then v = ns(full) end
    if v ~= nil then rawset(t, k, v) end
    return v
  end})
end
CS = ns(nil)
function typeof(c) return rawget(c, 'UnderlyingSystemType') end
function print(...)
  local n, t = select('#', ...), {}
  for i = 1, n do t[i] = tostring((select(i, ...))) end
  log(concat(t, '\t'))
end
table.insert(package.searchers, 2, searcher)
return H
";

        internal void Init(IntPtr L, lua_CSFunction print, lua_CSFunction searcher)
        {
            if (LuaAPI.luaL_loadbuffer(L, System.Text.Encoding.UTF8.GetBytes(Bootstrap), "=xlua") != 0)
            {
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            }
            LuaAPI.lua_pushlightuserdata(L, sentinel);
            PushRawFunction(L, print);
            PushRawFunction(L, FindName);
            PushRawFunction(L, searcher);
            if (LuaAPI.lua_pcall(L, 4, 1, 0) != 0)
            {
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            }
            helperWrap = FieldRef(L, "wrap");
            helperObjMeta = FieldRef(L, "objmeta");
            helperClsMeta = FieldRef(L, "clsmeta");
            helperGet = FieldRef(L, "get");
            helperPreload = FieldRef(L, "preload");
            helperError = FieldRef(L, "err");
            udCache = FieldRef(L, "udcache");
            LuaAPI.lua_pop(L, 1);
        }

        static int FieldRef(IntPtr L, string name)
        {
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.lua_rawget(L, -2);
            return LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int Dispatch(IntPtr L)
        {
            int n;
            try
            {
                n = functions[(int)LuaAPI.lua_toint64(L, LuaAPI.lua_upvalueindex(1))](L);
            }
            catch (Exception e)
            {
                LuaAPI.lua_pushstring(L, "c# exception:" + Unwrap(e));
                n = LuaAPI.ERROR_STATUS;
            }
            if (n < 0)
            {
                LuaAPI.lua_pushlightuserdata(L, sentinel);
                LuaAPI.lua_insert(L, -2);
                return 2;
            }
            return n;
        }

        static Exception Unwrap(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return e;
        }

        int FunctionId(lua_CSFunction f)
        {
            int id;
            if (freeFunctionIds.Count > 0)
            {
                id = freeFunctionIds.Pop();
                functions[id] = f;
            }
            else
            {
                id = functions.Count;
                functions.Add(f);
            }
            ownFunctionIds.Add(id);
            return id;
        }

        internal void ReleaseFunctions()
        {
            foreach (int id in ownFunctionIds)
            {
                functions[id] = null;
                freeFunctionIds.Push(id);
            }
            ownFunctionIds.Clear();
        }

        /// <summary>Pushes f as a bare C closure: it returns the error marker instead of raising.</summary>
        public void PushRawFunction(IntPtr L, lua_CSFunction f)
        {
            LuaAPI.lua_pushint64(L, FunctionId(f));
            LuaAPI.lua_pushcclosure(L, dispatchPtr, 1);
        }

        /// <summary>Pushes f as a Lua function that raises the errors f reports.</summary>
        public void PushFunction(IntPtr L, lua_CSFunction f)
        {
            LuaAPI.lua_getref(L, helperWrap);
            PushRawFunction(L, f);
            LuaAPI.lua_pcall(L, 1, 1, 0);
        }

        /// <summary>Calls a helper (by reference) with the n values on top of the stack, discarding results.</summary>
        void CallHelper(IntPtr L, int helper, int n)
        {
            LuaAPI.lua_getref(L, helper);
            LuaAPI.lua_insert(L, -n - 1);
            LuaAPI.lua_pcall(L, n, 0, 0);
        }

        // ---- C# to Lua ----

        public void Push(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            Type t = o.GetType();
            if (!t.IsEnum)
            {
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.String: LuaAPI.lua_pushstring(L, (string)o); return;
                    case TypeCode.Boolean: LuaAPI.lua_pushboolean(L, (bool)o); return;
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64: LuaAPI.lua_pushint64(L, Convert.ToInt64(o)); return;
                    case TypeCode.UInt64: LuaAPI.lua_pushint64(L, unchecked((long)(ulong)o)); return;
                    case TypeCode.Single:
                    case TypeCode.Double:
                    // XLua keeps a decimal as a userdata holding its exact value. This stub pushes
                    // a double, so digits past double precision are lost.
                    case TypeCode.Decimal: LuaAPI.lua_pushnumber(L, Convert.ToDouble(o)); return;
                }
            }
            if (o is IntPtr)
            {
                LuaAPI.lua_pushlightuserdata(L, (IntPtr)o);
                return;
            }
            LuaBase lb = o as LuaBase;
            if (lb != null && lb.Env == luaEnv)
            {
                lb.Push(L);
                return;
            }
            if (t.IsValueType && !t.IsEnum)
            {
                PushUserdata(L, AddObject(o), GetTypeInfo(L, t));
                return;
            }
            int id;
            if (objectIds.TryGetValue(o, out id))
            {
                LuaAPI.lua_getref(L, udCache);
                if (LuaAPI.lua_rawgeti(L, -1, id) != 0)
                {
                    LuaAPI.lua_remove(L, -2);
                    return;
                }
                LuaAPI.lua_pop(L, 2);
            }
            TypeTables ti = GetTypeInfo(L, t);
            id = AddObject(o);
            objectIds[o] = id;
            PushUserdata(L, id, ti);
            LuaAPI.lua_getref(L, udCache);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_rawseti(L, -2, id);
            LuaAPI.lua_pop(L, 1);
        }

        int AddObject(object o)
        {
            if (freeIds.Count > 0)
            {
                int id = freeIds.Pop();
                objects[id] = o;
                return id;
            }
            objects.Add(o);
            return objects.Count - 1;
        }

        void PushUserdata(IntPtr L, int id, TypeTables ti)
        {
            IntPtr p = LuaAPI.lua_newuserdatauv(L, (UIntPtr)8, 0);
            Marshal.WriteInt32(p, MAGIC);
            Marshal.WriteInt32(p, 4, id);
            LuaAPI.lua_getref(L, ti.meta);
            LuaAPI.lua_setmetatable(L, -2);
        }

        int Collect(IntPtr L)
        {
            int id = UserdataId(L, 1);
            if (id >= 0 && id < objects.Count)
            {
                object o = objects[id];
                objects[id] = null;
                freeIds.Push(id);
                int current;
                if (o != null && objectIds.TryGetValue(o, out current) && current == id)
                {
                    objectIds.Remove(o);
                }
            }
            return 0;
        }

        int ObjectToString(IntPtr L)
        {
            object o = FastGetCSObj(L, 1);
            // XLua's __tostring adds ": " and the hash code, and names an invalid object when none
            // is found. This stub gives only ToString(), or "null".
            LuaAPI.lua_pushstring(L, o == null ? "null" : o.ToString());
            return 1;
        }

        int ObjectEquals(IntPtr L)
        {
            LuaAPI.lua_pushboolean(L, Equals(FastGetCSObj(L, 1), FastGetCSObj(L, 2)));
            return 1;
        }

        public void PushClass(IntPtr L, Type type)
        {
            LuaAPI.lua_getref(L, GetTypeInfo(L, type).cls);
        }

        // ---- Lua to C# ----

        static int UserdataId(IntPtr L, int idx)
        {
            if (LuaAPI.lua_type(L, idx) != LuaTypes.LUA_TUSERDATA)
            {
                return -1;
            }
            IntPtr p = LuaAPI.lua_touserdata(L, idx);
            return Marshal.ReadInt32(p) == MAGIC ? Marshal.ReadInt32(p, 4) : -1;
        }

        /// <summary>The C# object of the userdata at idx, or null for anything else.</summary>
        public object FastGetCSObj(IntPtr L, int idx)
        {
            int id = UserdataId(L, idx);
            return id >= 0 && id < objects.Count ? objects[id] : null;
        }

        public void Get<T>(IntPtr L, int idx, out T v)
        {
            object o = GetObject(L, idx, typeof(T));
            v = o == null ? default(T) : (T)o;
        }

        public T GetDelegate<T>(IntPtr L, int idx) where T : class
        {
            return GetObject(L, idx, typeof(T)) as T;
        }

        public bool Assignable<T>(IntPtr L, int idx)
        {
            return Score(L, idx, typeof(T)) > 0;
        }

        /// <summary>
        /// XLua converts a number with Enum.ToObject and reports an unknown name or any other value
        /// through luaL_error. This stub parses the string form of whatever is there, so a nil
        /// argument or an unknown name throws from Enum.Parse and reaches Lua as a c# exception.
        /// </summary>
        public void TranslateToEnumToTop(IntPtr L, Type type, int idx)
        {
            Push(L, Enum.Parse(type, LuaAPI.lua_tostring(L, idx)));
        }

        static bool IsIntegral(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    return !t.IsEnum;
            }
            return false;
        }

        /// <summary>Whether the integer is in the range of the integral type t.</summary>
        static bool Fits(long v, Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.SByte: return v >= sbyte.MinValue && v <= sbyte.MaxValue;
                case TypeCode.Byte: return v >= 0 && v <= byte.MaxValue;
                case TypeCode.Int16: return v >= short.MinValue && v <= short.MaxValue;
                case TypeCode.UInt16: return v >= 0 && v <= ushort.MaxValue;
                case TypeCode.Int32: return v >= int.MinValue && v <= int.MaxValue;
                case TypeCode.UInt32: return v >= 0 && v <= uint.MaxValue;
            }
            return true;
        }

        static bool IsDelegateType(Type t)
        {
            return typeof(Delegate).IsAssignableFrom(t) && t != typeof(Delegate) && t != typeof(MulticastDelegate);
        }

        /// <summary>How well the Lua value at idx fits type t: 0 not at all, 3 exactly.</summary>
        internal int Score(IntPtr L, int idx, Type t)
        {
            if (t.IsByRef)
            {
                t = t.GetElementType();
            }
            LuaTypes lt = LuaAPI.lua_type(L, idx);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
            {
                return !t.IsValueType || Nullable.GetUnderlyingType(t) != null ? 2 : 0;
            }
            if (t == typeof(object))
            {
                return 1;
            }
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            switch (lt)
            {
                case LuaTypes.LUA_TNUMBER:
                    bool isInt = LuaAPI.lua_isinteger(L, idx) != 0;
                    if (IsIntegral(u)) return !isInt ? 1 : !Fits(LuaAPI.lua_toint64(L, idx), u) ? 0 : u == typeof(int) || u == typeof(long) ? 3 : 2;
                    if (u == typeof(double)) return isInt ? 2 : 3;
                    if (u == typeof(float) || u == typeof(decimal)) return 2;
                    if (u.IsEnum) return isInt ? 2 : 1;
                    return u == typeof(string) ? 1 : 0;
                case LuaTypes.LUA_TSTRING:
                    if (u == typeof(string)) return 3;
                    return u.IsEnum ? 1 : 0;
                case LuaTypes.LUA_TBOOLEAN:
                    return u == typeof(bool) ? 3 : 0;
                case LuaTypes.LUA_TTABLE:
                    if (u == typeof(LuaTable)) return 3;
                    if (u == typeof(Type)) return ClassType(L, idx) != null ? 2 : 0;
                    return u.IsInterface && bridgeCreators.ContainsKey(u) ? 2 : 0;
                case LuaTypes.LUA_TFUNCTION:
                    return u == typeof(LuaFunction) || IsDelegateType(u) ? 3 : 0;
                case LuaTypes.LUA_TUSERDATA:
                    object o = FastGetCSObj(L, idx);
                    if (o == null) return 0;
                    if (o.GetType() == u) return 3;
                    return u.IsInstanceOfType(o) ? 2 : 0;
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return u == typeof(IntPtr) ? 3 : 0;
            }
            return 0;
        }

        Type ClassType(IntPtr L, int idx)
        {
            LuaAPI.lua_pushstring(L, "UnderlyingSystemType");
            LuaAPI.lua_rawget(L, idx < 0 ? idx - 1 : idx);
            Type t = FastGetCSObj(L, -1) as Type;
            LuaAPI.lua_pop(L, 1);
            return t;
        }

        /// <summary>The Lua value at idx converted to type t (null for nil).</summary>
        public object GetObject(IntPtr L, int idx, Type t)
        {
            if (t.IsByRef)
            {
                t = t.GetElementType();
            }
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNUMBER:
                    bool isInt = LuaAPI.lua_isinteger(L, idx) != 0;
                    if (u.IsEnum) return Enum.ToObject(u, LuaAPI.lua_toint64(L, idx));
                    if (u == typeof(string)) return LuaAPI.lua_tostring(L, idx);
                    // Convert.ChangeType throws OverflowException for an integer out of range,
                    // where XLua's casters truncate: 300 asked for as a byte gives 44 there and
                    // throws here.
                    if (IsIntegral(u)) return Convert.ChangeType(LuaAPI.lua_toint64(L, idx), u);
                    if (u == typeof(float)) return (float)LuaAPI.lua_tonumber(L, idx);
                    if (u == typeof(decimal)) return (decimal)LuaAPI.lua_tonumber(L, idx);
                    if (u == typeof(double) || !isInt) return LuaAPI.lua_tonumber(L, idx);
                    return LuaAPI.lua_toint64(L, idx);
                case LuaTypes.LUA_TSTRING:
                    if (u.IsEnum) return Enum.Parse(u, LuaAPI.lua_tostring(L, idx));
                    // A string asked for as byte[] stays a string in this stub, while XLua gives
                    // the string's bytes.
                    return LuaAPI.lua_tostring(L, idx);
                case LuaTypes.LUA_TBOOLEAN:
                    return LuaAPI.lua_toboolean(L, idx);
                case LuaTypes.LUA_TTABLE:
                    if (u == typeof(Type)) return ClassType(L, idx);
                    Func<int, LuaEnv, LuaBase> bridge;
                    bool isBridge = bridgeCreators.TryGetValue(u, out bridge);
                    LuaAPI.lua_pushvalue(L, idx);
                    int reference = LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
                    return isBridge ? bridge(reference, luaEnv) : new LuaTable(reference, luaEnv);
                case LuaTypes.LUA_TFUNCTION:
                    if (IsDelegateType(u)) return GetDelegate(L, idx, u);
                    LuaAPI.lua_pushvalue(L, idx);
                    return new LuaFunction(LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX), luaEnv);
                case LuaTypes.LUA_TUSERDATA:
                    return FastGetCSObj(L, idx);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return LuaAPI.lua_touserdata(L, idx);
            }
            return null;
        }

        sealed class IdentityOrValueComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return a is Enum ? a.Equals(b) : ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return o is Enum ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}
