/*
 * Exposes the VideoPlaybackFinishReason enum to Lua: Ended, Error and UserExited become fields of
 * a class table, and __CastFrom turns an integer or one of those names into the enum. Registration
 * gives instances no members, writes the fields and converter between BeginClassRegister and
 * EndClassRegister, and passes no constructor.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class ralviTorPlayerVideoPlaybackFinishReasonWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(ralviTor.Player.VideoPlaybackFinishReason), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(ralviTor.Player.VideoPlaybackFinishReason), L, translator, null, null, null, null, null);

		    // The 4 matches the three value fields plus __CastFrom.
		    Utils.BeginClassRegister(typeof(ralviTor.Player.VideoPlaybackFinishReason), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Ended", ralviTor.Player.VideoPlaybackFinishReason.Ended);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Error", ralviTor.Player.VideoPlaybackFinishReason.Error);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UserExited", ralviTor.Player.VideoPlaybackFinishReason.UserExited);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);

            Utils.EndClassRegister(typeof(ralviTor.Player.VideoPlaybackFinishReason), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CastFrom(IntPtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // No range check: a number matching none of the three members is still cast and
                // pushed.
                translator.PushralviTorPlayerVideoPlaybackFinishReason(L, (ralviTor.Player.VideoPlaybackFinishReason)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "Ended"))
                {
                    translator.PushralviTorPlayerVideoPlaybackFinishReason(L, ralviTor.Player.VideoPlaybackFinishReason.Ended);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Error"))
                {
                    translator.PushralviTorPlayerVideoPlaybackFinishReason(L, ralviTor.Player.VideoPlaybackFinishReason.Error);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "UserExited"))
                {
                    translator.PushralviTorPlayerVideoPlaybackFinishReason(L, ralviTor.Player.VideoPlaybackFinishReason.UserExited);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for ralviTor.Player.VideoPlaybackFinishReason!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for ralviTor.Player.VideoPlaybackFinishReason! Expect number or string, got + " + lua_type);
            }
            return 1;
		}
	}
}
