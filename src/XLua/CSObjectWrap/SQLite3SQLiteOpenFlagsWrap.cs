/*
 * Exposes the SQLite3.SQLiteOpenFlags enum to Lua. __Register places eleven named flags and a
 * __CastFrom function on the class table and registers nothing for instances. __CastFrom builds a
 * flag value from a number or from one flag name, pushes it through the state's ObjectTranslator
 * and returns it. Numbers and names behave differently: a number is cast as it stands, so it may
 * hold any mix of bits, while a name yields exactly one member.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua.LuaDLL;
    using LuaAPI = XLua.LuaDLL.Lua;


    public class SQLite3SQLiteOpenFlagsWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(SQLite3.SQLiteOpenFlags), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(SQLite3.SQLiteOpenFlags), L, translator, null, null, null,
			    null, null);
            
		    // 12 equals the eleven RegisterObject calls plus the RegisterFunc for __CastFrom; no
		    // constructor is passed.
		    Utils.BeginClassRegister(typeof(SQLite3.SQLiteOpenFlags), L, null, 12, 0, 0);
			
			// Every flag is stored under its C# member name, and __CastFrom below matches the same
			// eleven strings.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ReadOnly", SQLite3.SQLiteOpenFlags.ReadOnly);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ReadWrite", SQLite3.SQLiteOpenFlags.ReadWrite);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Create", SQLite3.SQLiteOpenFlags.Create);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "NoMutex", SQLite3.SQLiteOpenFlags.NoMutex);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FullMutex", SQLite3.SQLiteOpenFlags.FullMutex);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "SharedCache", SQLite3.SQLiteOpenFlags.SharedCache);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PrivateCache", SQLite3.SQLiteOpenFlags.PrivateCache);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ProtectionComplete", SQLite3.SQLiteOpenFlags.ProtectionComplete);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ProtectionCompleteUnlessOpen", SQLite3.SQLiteOpenFlags.ProtectionCompleteUnlessOpen);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ProtectionCompleteUntilFirstUserAuthentication", SQLite3.SQLiteOpenFlags.ProtectionCompleteUntilFirstUserAuthentication);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ProtectionNone", SQLite3.SQLiteOpenFlags.ProtectionNone);
            
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
			Utils.EndClassRegister(typeof(SQLite3.SQLiteOpenFlags), L, translator);
        }
                
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Slot 1 alone is inspected; its Lua type chooses the number branch, the name branch
            // or the error.
            var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // No range or bit check is made, so a number combining several flags is pushed as
                // that combined value, which the name branch cannot produce.
                translator.PushSQLite3SQLiteOpenFlags(L, (SQLite3.SQLiteOpenFlags)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // The names are tested one after another with an exact comparison, and the first
                // hit is pushed; a string listing two names, or a different case, matches nothing.
                if (LuaAPI.xlua_is_eq_str(L, 1, "ReadOnly"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.ReadOnly);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ReadWrite"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.ReadWrite);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Create"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.Create);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "NoMutex"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.NoMutex);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "FullMutex"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.FullMutex);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "SharedCache"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.SharedCache);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "PrivateCache"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.PrivateCache);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ProtectionComplete"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.ProtectionComplete);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ProtectionCompleteUnlessOpen"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.ProtectionCompleteUnlessOpen);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ProtectionCompleteUntilFirstUserAuthentication"))
                {
                    // The longest name is still an exact whole-string match, so a shortened form
                    // such as "ProtectionCompleteUntil" falls to the error.
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.ProtectionCompleteUntilFirstUserAuthentication);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ProtectionNone"))
                {
                    translator.PushSQLite3SQLiteOpenFlags(L, SQLite3.SQLiteOpenFlags.ProtectionNone);
                }
                else
                {
                   // luaL_error raises a Lua error for an unknown name; its return value only
                   // satisfies the int signature.
                   return LuaAPI.luaL_error(L, "invalid string for SQLite3.SQLiteOpenFlags!");
                }
            }
            else
            {
               // The rejected Lua type is appended to the message after the "got +" text.
               return LuaAPI.luaL_error(L, "invalid lua type for SQLite3.SQLiteOpenFlags! Expect number or string, got + " + lua_type);
            }
            
            // One value, the pushed SQLiteOpenFlags, is returned to Lua.
            return 1;
        }
    }
}
