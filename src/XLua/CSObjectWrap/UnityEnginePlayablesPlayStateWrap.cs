/*
 * Exposes the PlayState enum to Lua: its two named values become fields of a class table, and
 * __CastFrom converts a Lua number or name string into the matching value. __Register registers
 * nothing on the object side, then writes the fields between BeginClassRegister and
 * EndClassRegister, which bracket the table those writes target. No constructor is given, so Lua
 * gets values only from the fields or the cast.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class UnityEnginePlayablesPlayStateWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// All-zero counts and null delegates mean enum values carry no methods, getters or
			// setters of their own.
			Utils.BeginObjectRegister(typeof(UnityEngine.Playables.PlayState), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(UnityEngine.Playables.PlayState), L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(typeof(UnityEngine.Playables.PlayState), L, null, 4, 0, 0);
			// CLS_IDX addresses the class table that BeginClassRegister left on the stack.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Paused", UnityEngine.Playables.PlayState.Paused);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Playing", UnityEngine.Playables.PlayState.Playing);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);

            Utils.EndClassRegister(typeof(UnityEngine.Playables.PlayState), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CastFrom(IntPtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // A plain integer cast with no range check, so a number naming no member still
                // yields a PlayState holding that number.
                translator.PushUnityEnginePlayablesPlayState(L, (UnityEngine.Playables.PlayState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
                // Compared against each name in turn; __CastFrom("Playing") returns
                // PlayState.Playing, and any other string reaches the error below.
                if (LuaAPI.xlua_is_eq_str(L, 1, "Paused"))
                {
                    translator.PushUnityEnginePlayablesPlayState(L, UnityEngine.Playables.PlayState.Paused);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Playing"))
                {
                    translator.PushUnityEnginePlayablesPlayState(L, UnityEngine.Playables.PlayState.Playing);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for UnityEngine.Playables.PlayState!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for UnityEngine.Playables.PlayState! Expect number or string, got + " + lua_type);
            }
            return 1;
		}
	}
}
