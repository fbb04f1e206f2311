// Stand-in for XLua's attributes, LuaTypes and Utils, the registration helpers that the generated
// wraps (src/XLua/CSObjectWrap) call. Layout kept by a register pair, for objects and for classes
// alike: the method (or class) table at -4, the metatable at -3, getters at -2, setters at -1.
using System;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
    }

    /// <summary>Marks a type reachable from Lua; its static classes' extension methods get colon syntax.</summary>
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
    }

    public static class Utils
    {
        public const int METHOD_IDX = -4;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;
        public const int CLS_META_IDX = -3;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        /// <summary>Pushes the type's instance tables: methods, metatable, getters, setters.</summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count,
            int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            var ti = translator.GetTypeInfo(L, type);
            LuaAPI.lua_getref(L, ti.methods);
            LuaAPI.lua_getref(L, ti.meta);
            LuaAPI.lua_getref(L, ti.getters);
            LuaAPI.lua_getref(L, ti.setters);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            LuaAPI.lua_pop(L, 4);
        }

        /// <summary>Pushes the type's class tables: class, its metatable, static getters, static setters.
        /// A creator becomes what calling the class does.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            var ti = translator.GetTypeInfo(L, type);
            LuaAPI.lua_getref(L, ti.cls);
            LuaAPI.lua_getref(L, ti.clsMeta);
            LuaAPI.lua_getref(L, ti.clsGetters);
            LuaAPI.lua_getref(L, ti.clsSetters);
            if (creator != null)
            {
                RegisterFunc(L, CLS_META_IDX, "__call", creator);
            }
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            LuaAPI.lua_pop(L, 4);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.lua_pushstring(L, name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, func);
            LuaAPI.lua_rawset(L, idx);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.lua_pushstring(L, name);
            translator.Push(L, obj);
            LuaAPI.lua_rawset(L, idx);
        }

        /// <summary>Puts every member of the enum into the class table at CLS_IDX.</summary>
        public static void RegisterEnumType(IntPtr L, Type type)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            foreach (string name in Enum.GetNames(type))
            {
                RegisterObject(L, translator, CLS_IDX, name, Enum.Parse(type, name));
            }
        }
    }
}
