/*
 * Exposes the SQLite3.ExtendedResult enum to Lua. Unlike the hand-listed wrappers, __Register
 * passes the whole type to RegisterEnumType rather than one RegisterObject per member, and adds
 * __CastFrom. __CastFrom pushes a number cast to the enum, leaves string conversion to the
 * translator, and raises a Lua error for other types.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua.LuaDLL;
    using LuaAPI = XLua.LuaDLL.Lua;


    public class SQLite3ExtendedResultWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(SQLite3.ExtendedResult), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(SQLite3.ExtendedResult), L, translator, null, null, null,
			    null, null);
            
		    Utils.BeginClassRegister(typeof(SQLite3.ExtendedResult), L, null, 46, 0, 0);
			// Members are not registered one by one here; RegisterEnumType is given the type
			// instead.
			Utils.RegisterEnumType(L, typeof(SQLite3.ExtendedResult));
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
			Utils.EndClassRegister(typeof(SQLite3.ExtendedResult), L, translator);
        }
                
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // A number is cast without a range check, so an unnamed value is pushed unchanged.
                translator.PushSQLite3ExtendedResult(L, (SQLite3.ExtendedResult)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                try {
                    // String conversion of slot 1 is left to TranslateToEnumToTop; an exception it
                    // throws becomes a Lua error with the type name and exception text.
                    translator.TranslateToEnumToTop(L, typeof(SQLite3.ExtendedResult), 1);
                } catch(System.Exception e) {
                    return LuaAPI.luaL_error(L, "cast to " + typeof(SQLite3.ExtendedResult) + " exception:" + e);
                }
            }
            else
            {
               return LuaAPI.luaL_error(L, "invalid lua type for SQLite3.ExtendedResult! Expect number or string, got + " + lua_type);
            }
            
            // On either success path one value is returned to Lua.
            return 1;
        }
        
        
    }
}
