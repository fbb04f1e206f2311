// Stand-in for XLua's LuaEnv, LuaBase, LuaFunction, LuaTable and LuaException: a real Lua 5.4 state
// (created through KeraLua) with the standard libraries, CS, typeof, print through Debug.Log, and
// require through the added loaders and builtins.
using System;
using System.Collections.Generic;
using System.Text;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A Lua value held by C# through a registry reference. The reference is released by Dispose, or,
    /// when the finalizer runs instead, by the environment's next Tick on the main thread.
    /// </summary>
    public abstract class LuaBase : IDisposable
    {
        protected bool disposed;
        protected readonly int luaReference;
        protected readonly LuaEnv luaEnv;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposeManagedResources)
        {
            if (!disposed)
            {
                disposed = true;
                luaEnv?.ReleaseReference(luaReference, disposeManagedResources);
            }
        }

        internal LuaEnv Env { get { return luaEnv; } }

        internal void Push(IntPtr L)
        {
            LuaAPI.lua_getref(L, luaReference);
        }
    }

    /// <summary>
    /// Only the Action forms that return nothing exist in this stub, all going through
    /// InvokeForDelegate; XLua's LuaFunction also has Call, which returns the function's results as
    /// an object array, and Func forms that return a value.
    /// </summary>
    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public void Action()
        {
            InvokeForDelegate(new object[0], typeof(void));
        }

        public void Action<T>(T a)
        {
            InvokeForDelegate(new object[] { a }, typeof(void));
        }

        public void Action<T1, T2>(T1 a1, T2 a2)
        {
            InvokeForDelegate(new object[] { a1, a2 }, typeof(void));
        }

        /// <summary>The call behind every delegate made from a Lua function.</summary>
        public object InvokeForDelegate(object[] args, Type returnType)
        {
            IntPtr L = luaEnv.L;
            if (disposed || L == IntPtr.Zero)
            {
                throw new InvalidOperationException("LuaFunction used after dispose");
            }
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            Push(L);
            LuaAPI.lua_checkstack(L, args.Length + 2);
            foreach (object a in args)
            {
                luaEnv.translator.Push(L, a);
            }
            if (LuaAPI.lua_pcall(L, args.Length, 1, errFunc) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            object ret = null;
            if (returnType != typeof(void))
            {
                ret = luaEnv.translator.GetObject(L, oldTop + 2, returnType);
                if (ret == null && returnType.IsValueType)
                {
                    ret = Activator.CreateInstance(returnType);
                }
            }
            LuaAPI.lua_settop(L, oldTop);
            return ret;
        }
    }

    /// <summary>
    /// This stub's table holds only its registry reference; XLua's LuaTable also offers Get, Set
    /// and an indexer to read and write the table's fields from C#.
    /// </summary>
    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
    }

    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        public IntPtr L;
        public ObjectTranslator translator;
        public int errorFuncRef;

        KeraLua.Lua state;
        readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        readonly Queue<int> releasedRefs = new Queue<int>();

        public LuaEnv()
        {
            state = new KeraLua.Lua(true);
            L = state.Handle;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(L, translator);
            translator.Init(L, new lua_CSFunction(Print), new lua_CSFunction(Searcher));
            errorFuncRef = translator.helperError;
        }

        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        /// <summary>require(name) gets what the initer pushes.</summary>
        public void AddBuildin(string name, lua_CSFunction initer)
        {
            LuaAPI.lua_getref(L, translator.helperPreload);
            LuaAPI.lua_pushstring(L, name);
            translator.PushFunction(L, initer);
            LuaAPI.lua_pcall(L, 2, 0, 0);
        }

        /// <summary>
        /// This stub runs the chunk with no results kept and returns nothing; XLua's DoString
        /// returns the chunk's results as an object array and can also take a LuaTable to serve as
        /// the chunk's environment.
        /// </summary>
        public void DoString(string chunk, string chunkName)
        {
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
            if (LuaAPI.luaL_loadbuffer(L, Encoding.UTF8.GetBytes(chunk), chunkName) != 0
                || LuaAPI.lua_pcall(L, 0, 0, errFunc) != 0)
            {
                ThrowExceptionFromError(oldTop);
            }
            LuaAPI.lua_settop(L, oldTop);
        }

        /// <summary>Throws the message on top of the stack as a LuaException, first setting the top to oldTop.</summary>
        public void ThrowExceptionFromError(int oldTop)
        {
            string message = LuaAPI.lua_tostring(L, -1) ?? ("lua error of type " + LuaAPI.lua_type(L, -1));
            LuaAPI.lua_settop(L, oldTop);
            throw new LuaException(message);
        }

        /// <summary>Releases the references that finalizers gave up since the last tick.</summary>
        public void Tick()
        {
            if (L == IntPtr.Zero)
            {
                return;
            }
            lock (releasedRefs)
            {
                while (releasedRefs.Count > 0)
                {
                    LuaAPI.luaL_unref(L, LuaAPI.LUA_REGISTRYINDEX, releasedRefs.Dequeue());
                }
            }
        }

        internal void ReleaseReference(int reference, bool onMainThread)
        {
            if (L == IntPtr.Zero)
            {
                return;
            }
            if (onMainThread)
            {
                LuaAPI.luaL_unref(L, LuaAPI.LUA_REGISTRYINDEX, reference);
                return;
            }
            lock (releasedRefs)
            {
                releasedRefs.Enqueue(reference);
            }
        }

        public void Dispose()
        {
            if (L == IntPtr.Zero)
            {
                return;
            }
            state.Close();
            ObjectTranslatorPool.Instance.Remove(L);
            translator.ReleaseFunctions();
            L = IntPtr.Zero;
        }

        int Print(IntPtr L)
        {
            UnityEngine.Debug.Log(LuaAPI.lua_tostring(L, 1));
            return 0;
        }

        /// <summary>The package searcher: asks each loader; the name it leaves is the chunk's name.</summary>
        int Searcher(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            foreach (CustomLoader loader in customLoaders)
            {
                string real = name;
                byte[] bytes = loader(ref real);
                if (bytes != null)
                {
                    if (LuaAPI.luaL_loadbuffer(L, bytes, "@" + real) != 0)
                    {
                        return LuaAPI.luaL_error(L, "error loading module " + name + " from CustomLoader:\n\t" + LuaAPI.lua_tostring(L, -1));
                    }
                    LuaAPI.lua_pushstring(L, real);
                    return 2;
                }
            }
            LuaAPI.lua_pushstring(L, "\n\tno such file '" + name + "' in CustomLoaders!");
            return 1;
        }
    }
}
