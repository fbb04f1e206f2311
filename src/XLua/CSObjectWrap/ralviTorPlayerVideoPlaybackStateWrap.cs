/*
 * Exposes the VideoPlaybackState enum to Lua as a class table holding six named values and a
 * __CastFrom converter. __Register gives instances no members, then stores each value and the
 * converter between BeginClassRegister and EndClassRegister, with no constructor. __CastFrom reads
 * argument 1: a number is cast straight to the enum, a string is compared against the six names in
 * order, and anything else raises a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class ralviTorPlayerVideoPlaybackStateWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(ralviTor.Player.VideoPlaybackState), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(ralviTor.Player.VideoPlaybackState), L, translator, null, null, null, null, null);

		    // The 7 matches the six value fields plus __CastFrom registered below.
		    Utils.BeginClassRegister(typeof(ralviTor.Player.VideoPlaybackState), L, null, 7, 0, 0);
			// Lua reads these as VideoPlaybackState.Stopped and so on, straight from the class
			// table, without calling __CastFrom.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Stopped", ralviTor.Player.VideoPlaybackState.Stopped);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Playing", ralviTor.Player.VideoPlaybackState.Playing);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Paused", ralviTor.Player.VideoPlaybackState.Paused);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Interrupted", ralviTor.Player.VideoPlaybackState.Interrupted);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "SeekingForward", ralviTor.Player.VideoPlaybackState.SeekingForward);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "SeekingBackward", ralviTor.Player.VideoPlaybackState.SeekingBackward);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);

            Utils.EndClassRegister(typeof(ralviTor.Player.VideoPlaybackState), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CastFrom(IntPtr L)
		{
		    // Fetched per call because the static callback gets only the Lua state pointer.
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Cast with no range check, so an integer naming none of the six members still
                // becomes a VideoPlaybackState.
                translator.PushralviTorPlayerVideoPlaybackState(L, (ralviTor.Player.VideoPlaybackState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "Stopped"))
                {
                    translator.PushralviTorPlayerVideoPlaybackState(L, ralviTor.Player.VideoPlaybackState.Stopped);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Playing"))
                {
                    translator.PushralviTorPlayerVideoPlaybackState(L, ralviTor.Player.VideoPlaybackState.Playing);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Paused"))
                {
                    translator.PushralviTorPlayerVideoPlaybackState(L, ralviTor.Player.VideoPlaybackState.Paused);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Interrupted"))
                {
                    translator.PushralviTorPlayerVideoPlaybackState(L, ralviTor.Player.VideoPlaybackState.Interrupted);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "SeekingForward"))
                {
                    translator.PushralviTorPlayerVideoPlaybackState(L, ralviTor.Player.VideoPlaybackState.SeekingForward);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "SeekingBackward"))
                {
                    translator.PushralviTorPlayerVideoPlaybackState(L, ralviTor.Player.VideoPlaybackState.SeekingBackward);
                }
                else
                {
                    // Reached for any string outside the six names; luaL_error raises and does not
                    // return normally.
                    return LuaAPI.luaL_error(L, "invalid string for ralviTor.Player.VideoPlaybackState!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for ralviTor.Player.VideoPlaybackState! Expect number or string, got + " + lua_type);
            }
            // One result on the stack: the enum value pushed above.
            return 1;
		}
	}
}
