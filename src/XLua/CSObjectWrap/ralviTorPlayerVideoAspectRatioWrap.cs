/*
 * Exposes the VideoAspectRatio enum to Lua as a class table holding its six named values plus a
 * __CastFrom converter. Registration writes nothing for instances, then stores each value under
 * its name, and the converter, between BeginClassRegister and EndClassRegister. __CastFrom accepts
 * either an integer, cast straight to the enum, or one of the six names, and returns one enum
 * value or raises a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class ralviTorPlayerVideoAspectRatioWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(ralviTor.Player.VideoAspectRatio), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(ralviTor.Player.VideoAspectRatio), L, translator, null, null, null, null, null);

		    // The 7 matches the six value fields plus __CastFrom written below; the creator
		    // argument is null, so no constructor is registered.
		    Utils.BeginClassRegister(typeof(ralviTor.Player.VideoAspectRatio), L, null, 7, 0, 0);
			// Each value is stored under its own name in the class table, so Lua reads
			// VideoAspectRatio.FitInside without calling __CastFrom.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "NoScaling", ralviTor.Player.VideoAspectRatio.NoScaling);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitVertically", ralviTor.Player.VideoAspectRatio.FitVertically);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitHorizontally", ralviTor.Player.VideoAspectRatio.FitHorizontally);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitInside", ralviTor.Player.VideoAspectRatio.FitInside);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitOutside", ralviTor.Player.VideoAspectRatio.FitOutside);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Stretch", ralviTor.Player.VideoAspectRatio.Stretch);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);

            Utils.EndClassRegister(typeof(ralviTor.Player.VideoAspectRatio), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CastFrom(IntPtr L)
		{
		    // Looked up on every call because the static callback receives only the Lua state
		    // pointer.
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                translator.PushralviTorPlayerVideoAspectRatio(L, (ralviTor.Player.VideoAspectRatio)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // Names are tried in order and the first match wins; __CastFrom("Stretch") walks
                // past five failed comparisons before pushing Stretch.
                if (LuaAPI.xlua_is_eq_str(L, 1, "NoScaling"))
                {
                    translator.PushralviTorPlayerVideoAspectRatio(L, ralviTor.Player.VideoAspectRatio.NoScaling);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "FitVertically"))
                {
                    translator.PushralviTorPlayerVideoAspectRatio(L, ralviTor.Player.VideoAspectRatio.FitVertically);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "FitHorizontally"))
                {
                    translator.PushralviTorPlayerVideoAspectRatio(L, ralviTor.Player.VideoAspectRatio.FitHorizontally);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "FitInside"))
                {
                    translator.PushralviTorPlayerVideoAspectRatio(L, ralviTor.Player.VideoAspectRatio.FitInside);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "FitOutside"))
                {
                    translator.PushralviTorPlayerVideoAspectRatio(L, ralviTor.Player.VideoAspectRatio.FitOutside);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Stretch"))
                {
                    translator.PushralviTorPlayerVideoAspectRatio(L, ralviTor.Player.VideoAspectRatio.Stretch);
                }
                else
                {
                    // luaL_error raises a Lua error and does not return normally; the return only
                    // satisfies the signature.
                    return LuaAPI.luaL_error(L, "invalid string for ralviTor.Player.VideoAspectRatio!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for ralviTor.Player.VideoAspectRatio! Expect number or string, got + " + lua_type);
            }
            // One result: the enum value pushed by whichever branch ran.
            return 1;
		}
	}
}
