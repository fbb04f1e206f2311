/*
 * Makes DataPrivacyOptInFlow constructible from Lua. __Register leaves the instance side empty and
 * hands __CreateInstance to the class registration. That method builds a new object with the
 * parameterless constructor and pushes it through the state's ObjectTranslator.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua.LuaDLL;
    using LuaAPI = XLua.LuaDLL.Lua;


    public class DataPrivacyOptInFlowWrap 
    {
        public static void __Register(IntPtr L)
        {
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(DataPrivacyOptInFlow);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Construction happens only when the stack holds exactly one value; any other
				// count skips to the invalid-arguments error at the end.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					DataPrivacyOptInFlow gen_ret = new DataPrivacyOptInFlow();
					translator.Push(L, gen_ret);
					return 1;
				}
				
			} catch(System.Exception gen_e) {
				// An exception from the constructor or the push is turned into a Lua error
				// carrying the exception text.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to DataPrivacyOptInFlow constructor!");
            
        }
        
		
        
		
        
        
        
        
        
    }
}
