/*
 * Registers GameObjectNetWorkExtension with Lua. Both registration blocks add no members, so the
 * type is visible by name while every attempt to construct it fails.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    public class GameObjectNetWorkExtensionWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(GameObjectNetWorkExtension);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			
			
			
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
            // This stub raises an error unconditionally, whatever the arguments, so construction
            // from Lua never succeeds.
            return LuaAPI.luaL_error(L, "GameObjectNetWorkExtension does not have a constructor!");
        }
        
		
        
		
		
		
		
    }
}
