// Stand-in for XLua's LuaDLL layer (XLua.LuaDLL.Lua): the Lua C API that the generated wraps and the
// runtime call, bound to the Lua 5.4 library that the NuGet package KeraLua ships ("lua54").
// luaL_error does not raise: it pushes the message and returns the status that the calling wrapper
// (see ObjectTranslator.Dispatch) turns into a Lua error, since raising from managed code is unsafe.
// Also the global LuaDLL.Lua.encode/decode that FileEncoder calls: the stand-in leaves bytes as they are.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua.LuaDLL
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int lua_CSFunction(IntPtr L);

    public static partial class Lua
    {
        const string LIB = "lua54";
        public const int LUA_REGISTRYINDEX = -1001000;
        /// <summary>What a managed function returns after pushing an error message.</summary>
        public const int ERROR_STATUS = -1;

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gettop(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_settop(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_checkstack(IntPtr L, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_type")] static extern int lua_type_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_isinteger(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern long lua_tointegerx(IntPtr L, int idx, out int isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnil(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushinteger")] public static extern void lua_pushint64(IntPtr L, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushboolean")] static extern void lua_pushboolean_(IntPtr L, int b);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_next(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern long lua_rawlen(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, string name, string mode);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int luaL_ref(IntPtr L, int t);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void luaL_unref(IntPtr L, int t, int r);

        public static LuaTypes lua_type(IntPtr L, int idx) { return (LuaTypes)lua_type_(L, idx); }
        public static bool lua_isnil(IntPtr L, int idx) { return lua_type_(L, idx) == 0; }
        public static bool lua_isfunction(IntPtr L, int idx) { return lua_type_(L, idx) == 6; }
        public static bool lua_toboolean(IntPtr L, int idx) { return lua_toboolean_(L, idx) != 0; }
        public static void lua_pushboolean(IntPtr L, bool b) { lua_pushboolean_(L, b ? 1 : 0); }
        public static void lua_pop(IntPtr L, int n) { lua_settop(L, -n - 1); }
        public static void lua_remove(IntPtr L, int idx) { lua_rotate(L, idx, -1); lua_settop(L, -2); }
        public static void lua_insert(IntPtr L, int idx) { lua_rotate(L, idx, 1); }
        public static void lua_newtable(IntPtr L) { lua_createtable(L, 0, 0); }
        public static int lua_upvalueindex(int i) { return LUA_REGISTRYINDEX - i; }
        public static double lua_tonumber(IntPtr L, int idx) { return lua_tonumberx(L, idx, IntPtr.Zero); }
        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc) { return lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero); }
        public static void lua_getref(IntPtr L, int reference) { lua_rawgeti(L, LUA_REGISTRYINDEX, reference); }
        public static void xlua_pushinteger(IntPtr L, int n) { lua_pushint64(L, n); }
        public static void xlua_pushasciistring(IntPtr L, string s) { lua_pushstring(L, s); }

        /// <summary>The number as a long; a number with a fraction is truncated.</summary>
        public static long lua_toint64(IntPtr L, int idx)
        {
            int isnum;
            long v = lua_tointegerx(L, idx, out isnum);
            return isnum != 0 ? v : (long)lua_tonumber(L, idx);
        }

        public static int xlua_tointeger(IntPtr L, int idx) { return (int)lua_toint64(L, idx); }

        /// <summary>The string at idx (numbers are converted), or null for any other value.</summary>
        public static unsafe string lua_tostring(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            return p == IntPtr.Zero ? null : Encoding.UTF8.GetString((byte*)p, (int)len);
        }

        public static unsafe byte[] lua_tobytes(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero) return null;
            var b = new byte[(int)len];
            Marshal.Copy(p, b, 0, b.Length);
            return b;
        }

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null) { lua_pushnil(L); return; }
            lua_pushbytes(L, Encoding.UTF8.GetBytes(s));
        }

        public static void lua_pushbytes(IntPtr L, byte[] b) { lua_pushlstring(L, b, (UIntPtr)b.Length); }

        public static bool xlua_is_eq_str(IntPtr L, int idx, string s)
        {
            return lua_type_(L, idx) == 4 && lua_tostring(L, idx) == s;
        }

        /// <summary>
        /// Pushes the message and returns ERROR_STATUS; the function returning it reaches the wrapper
        /// that raises the message as a Lua error.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            lua_pushstring(L, message);
            return ERROR_STATUS;
        }

        public static int luaL_loadbuffer(IntPtr L, byte[] buff, string name)
        {
            return luaL_loadbufferx(L, buff, (UIntPtr)buff.Length, name, null);
        }

        /// <summary>Pushes the error function kept under reference and returns its stack index.</summary>
        public static int load_error_func(IntPtr L, int reference)
        {
            lua_rawgeti(L, LUA_REGISTRYINDEX, reference);
            return lua_gettop(L);
        }

        /// <summary>
        /// Like lua_gettable (the key on top is replaced by t[key], t at idx) but protected: returns
        /// a non-zero status with the error message in place of the value.
        /// </summary>
        public static int xlua_pgettable(IntPtr L, int idx)
        {
            idx = lua_absindex(L, idx);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            lua_getref(L, translator.helperGet);
            lua_pushvalue(L, idx);
            lua_pushvalue(L, -3);
            int status = lua_pcall(L, 2, 1, 0);
            lua_remove(L, -2);
            return status;
        }
    }
}

/// <summary>
/// The native script scrambling routines as FileEncoder reaches them (LuaDLL.Lua with only
/// "using XLua;", which does not bring the XLua.LuaDLL namespace in). The stand-in leaves the bytes
/// as they are and accepts null.
/// </summary>
public static class LuaDLL
{
    public static class Lua
    {
        public static void encode(byte[] b, uint l)
        {
        }

        public static void decode(byte[] b, uint l)
        {
        }
    }
}
