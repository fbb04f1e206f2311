/*
 * Exposes the SQLite3.ColType enum to Lua. __Register puts the five named column types and a
 * __CastFrom function on the class table and adds nothing for instances. __CastFrom accepts either
 * a number or one of the five names and pushes the matching ColType, raising a Lua error for
 * anything else. Each call finds the ObjectTranslator for its Lua state through the pool.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua.LuaDLL;
    using LuaAPI = XLua.LuaDLL.Lua;


    public class SQLite3ColTypeWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(SQLite3.ColType), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(SQLite3.ColType), L, translator, null, null, null,
			    null, null);
            
		    // 6 equals the five constants plus the __CastFrom function registered below; no
		    // constructor is given.
		    Utils.BeginClassRegister(typeof(SQLite3.ColType), L, null, 6, 0, 0);
			
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Integer", SQLite3.ColType.Integer);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Float", SQLite3.ColType.Float);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Text", SQLite3.ColType.Text);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Blob", SQLite3.ColType.Blob);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Null", SQLite3.ColType.Null);
            
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
			Utils.EndClassRegister(typeof(SQLite3.ColType), L, translator);
        }
                
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The type of the first argument decides between the number path, the name path and
            // the error.
            var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // The integer is cast to ColType unchecked, so a number matching no member is
                // still pushed as that raw value.
                translator.PushSQLite3ColType(L, (SQLite3.ColType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Each name is tried in turn with an exact comparison; "integer" in lower case
                // matches nothing and ends in the error below.
                if (LuaAPI.xlua_is_eq_str(L, 1, "Integer"))
                {
                    translator.PushSQLite3ColType(L, SQLite3.ColType.Integer);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Float"))
                {
                    translator.PushSQLite3ColType(L, SQLite3.ColType.Float);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Text"))
                {
                    translator.PushSQLite3ColType(L, SQLite3.ColType.Text);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Blob"))
                {
                    translator.PushSQLite3ColType(L, SQLite3.ColType.Blob);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Null"))
                {
                    translator.PushSQLite3ColType(L, SQLite3.ColType.Null);
                }
                else
                {
                   return LuaAPI.luaL_error(L, "invalid string for SQLite3.ColType!");
                }
            }
            else
            {
               // The type name of the rejected argument is appended to the message, for example a
               // boolean argument reports its Lua type.
               return LuaAPI.luaL_error(L, "invalid lua type for SQLite3.ColType! Expect number or string, got + " + lua_type);
            }
            
            // Exactly one value, the enum pushed above, is returned.
            return 1;
        }
    }
}
