/*
 * Exposes the SQLite3.Result enum to Lua. __Register hands the type to RegisterEnumType instead of
 * listing members, then adds __CastFrom. __CastFrom turns a number by direct cast, or a string
 * through TranslateToEnumToTop, into a Result on the stack, and any other Lua type raises an
 * error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua.LuaDLL;
    using LuaAPI = XLua.LuaDLL.Lua;


    public class SQLite3ResultWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(SQLite3.Result), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(SQLite3.Result), L, translator, null, null, null,
			    null, null);
            
		    Utils.BeginClassRegister(typeof(SQLite3.Result), L, null, 32, 0, 0);
			// The enum's members come from RegisterEnumType with the type, not from individual
			// RegisterObject calls.
			Utils.RegisterEnumType(L, typeof(SQLite3.Result));
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
			Utils.EndClassRegister(typeof(SQLite3.Result), L, translator);
        }
                
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // The cast accepts any integer, including ones that match no named Result.
                translator.PushSQLite3Result(L, (SQLite3.Result)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                try {
                    // A string is converted by the translator from slot 1; if that throws, the
                    // exception text is raised as a Lua error.
                    translator.TranslateToEnumToTop(L, typeof(SQLite3.Result), 1);
                } catch(System.Exception e) {
                    return LuaAPI.luaL_error(L, "cast to " + typeof(SQLite3.Result) + " exception:" + e);
                }
            }
            else
            {
               return LuaAPI.luaL_error(L, "invalid lua type for SQLite3.Result! Expect number or string, got + " + lua_type);
            }
            
            // One value goes back to Lua whichever success branch ran.
            return 1;
        }
        
        
    }
}
