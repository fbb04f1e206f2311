/*
 * Makes GameObjectAudioExtension reachable from Lua as a class table with no instance members and
 * nothing added to the class table; its constructor slot always raises a Lua error, so scripts can
 * name the type but never create one.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    public class GameObjectAudioExtensionWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(GameObjectAudioExtension);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // luaL_error raises a Lua error and does not return normally; the return only
            // satisfies the int signature.
            return LuaAPI.luaL_error(L, "GameObjectAudioExtension does not have a constructor!");
        }
	}
}
