/*
 * Exposes the VideoDecodeType enum to Lua: Hard and Soft become fields of a class table, and
 * __CastFrom maps a Lua integer or one of those two names to the enum. The class table is filled
 * only between BeginClassRegister and EndClassRegister, and no constructor is registered.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class ralviTorPlayerVideoDecodeTypeWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(ralviTor.Player.VideoDecodeType), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(ralviTor.Player.VideoDecodeType), L, translator, null, null, null, null, null);

		    // The 3 matches the two value fields plus __CastFrom.
		    Utils.BeginClassRegister(typeof(ralviTor.Player.VideoDecodeType), L, null, 3, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Hard", ralviTor.Player.VideoDecodeType.Hard);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Soft", ralviTor.Player.VideoDecodeType.Soft);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);

            Utils.EndClassRegister(typeof(ralviTor.Player.VideoDecodeType), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CastFrom(IntPtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // The integer is cast without checking it against Hard or Soft, so any number
                // yields a VideoDecodeType holding that value.
                translator.PushralviTorPlayerVideoDecodeType(L, (ralviTor.Player.VideoDecodeType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // __CastFrom("Soft") fails the Hard comparison, then pushes Soft; any other string
                // raises the error below.
                if (LuaAPI.xlua_is_eq_str(L, 1, "Hard"))
                {
                    translator.PushralviTorPlayerVideoDecodeType(L, ralviTor.Player.VideoDecodeType.Hard);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Soft"))
                {
                    translator.PushralviTorPlayerVideoDecodeType(L, ralviTor.Player.VideoDecodeType.Soft);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for ralviTor.Player.VideoDecodeType!");
                }
            }
            else
            {
                // Nil, booleans, tables and userdata all end here with a Lua error instead of a
                // value.
                return LuaAPI.luaL_error(L, "invalid lua type for ralviTor.Player.VideoDecodeType! Expect number or string, got + " + lua_type);
            }
            return 1;
		}
	}
}
