/*
 * Exposes the VideoLoadState enum to Lua as a class table with four named values, Unknown,
 * Playable, PlaythroughOK and Stalled, plus a __CastFrom converter from an integer or name string.
 * __Register leaves instances without members and writes the table entries between
 * BeginClassRegister and EndClassRegister; no constructor is passed, so values come only from
 * those fields or the cast.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class ralviTorPlayerVideoLoadStateWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(ralviTor.Player.VideoLoadState), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(ralviTor.Player.VideoLoadState), L, translator, null, null, null, null, null);

		    // The 5 matches the four value fields plus __CastFrom.
		    Utils.BeginClassRegister(typeof(ralviTor.Player.VideoLoadState), L, null, 5, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Unknown", ralviTor.Player.VideoLoadState.Unknown);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Playable", ralviTor.Player.VideoLoadState.Playable);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PlaythroughOK", ralviTor.Player.VideoLoadState.PlaythroughOK);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Stalled", ralviTor.Player.VideoLoadState.Stalled);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);

            Utils.EndClassRegister(typeof(ralviTor.Player.VideoLoadState), L, translator);
		}
		
		/// <summary>
		/// The attribute marks this static method as a callback invoked from native Lua code, which
		/// AOT platforms such as IL2CPP need for delegates handed to native code.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CastFrom(IntPtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Integer input bypasses the name list and is cast directly, so a number outside
                // the four members still gives a VideoLoadState.
                translator.PushralviTorPlayerVideoLoadState(L, (ralviTor.Player.VideoLoadState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "Unknown"))
                {
                    translator.PushralviTorPlayerVideoLoadState(L, ralviTor.Player.VideoLoadState.Unknown);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Playable"))
                {
                    translator.PushralviTorPlayerVideoLoadState(L, ralviTor.Player.VideoLoadState.Playable);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "PlaythroughOK"))
                {
                    translator.PushralviTorPlayerVideoLoadState(L, ralviTor.Player.VideoLoadState.PlaythroughOK);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Stalled"))
                {
                    translator.PushralviTorPlayerVideoLoadState(L, ralviTor.Player.VideoLoadState.Stalled);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for ralviTor.Player.VideoLoadState!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for ralviTor.Player.VideoLoadState! Expect number or string, got + " + lua_type);
            }
            // Returns one value to Lua, the enum pushed by whichever branch ran; the error
            // branches return before this.
            return 1;
		}
	}
}
