/*
 * Makes WebResourceLoader usable from Lua. __Register installs a constructor, the StartWorking
 * method and read/write access to luaCallback, url, audioType and resourceType in the translator
 * found for the given state. Each callback reads its arguments from fixed Lua stack slots,
 * converts them, calls the C# object and pushes any result back. Every callback catches C#
 * exceptions and raises them as Lua errors, so a failing call reaches the Lua caller as an
 * ordinary error. The returned integer is the number of values pushed: 1 for the constructor and
 * getters, 0 for setters and StartWorking.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;

    public class WebResourceLoaderWrap
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(WebResourceLoader);
			// The trailing counts 0, 1, 4, 4 are the metamethod, method, getter and setter counts.
			// They match the one method, four getters and four setters registered before
			// EndObjectRegister, so change them together with the registrations.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 4, 4);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "StartWorking", _m_StartWorking);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "luaCallback", _g_get_luaCallback);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "url", _g_get_url);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "audioType", _g_get_audioType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "resourceType", _g_get_resourceType);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "luaCallback", _s_set_luaCallback);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "url", _s_set_url);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "audioType", _s_set_audioType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "resourceType", _s_set_resourceType);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // __CreateInstance is the function Lua runs when it calls the class to build an
		    // instance. No static getters or setters are registered between here and
		    // EndClassRegister.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			
			Utils.EndClassRegister(type, L, translator);
		}
		
		
		/// <summary>
		/// The attribute lets this static method be passed to native code as a callback, which
		/// Unity's ahead-of-time builds need for functions registered with Lua.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		    
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    // Constructor arguments start at slot 2, so (type, url) makes a stack of exactly
			    // three. For example, (type, nil) passes, (type, 5) fails because a number is not
			    // LUA_TSTRING, and (type) alone fails because the top is only 2.
			    if(LuaAPI.lua_gettop(L) == 3 && translator.Assignable<WebResourceLoader.WebResourceType>(L, 2)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING))
			    {
				    WebResourceLoader.WebResourceType _type;translator.Get(L, 2, out _type);
				    string _url = LuaAPI.lua_tostring(L, 3);
				    
				    // The new loader is pushed as the single return value, matching the return 1
				    // after the try block.
				    WebResourceLoader gen_ret = new WebResourceLoader(_type, _url);
				    translator.Push(L, gen_ret);
                    
			    }
			    else
			    {
				    // Any other argument shape lands here, so there is no fallback overload.
				    return LuaAPI.luaL_error(L, "invalid arguments to WebResourceLoader constructor!");
			    }
			    
            } catch(Exception gen_e) {
				// Concatenating the exception uses its ToString, so the Lua error text carries the
				// exception type, message and stack trace.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
			return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StartWorking(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    // Slot 1 holds the receiver, as in loader:StartWorking(). A value of another type
			    // fails the cast and is reported through the catch.
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
            
			        gen_to_be_invoked.StartWorking(  );
            
			    
			    
			    return 0;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_luaCallback(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.luaCallback);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_url(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
			    // url is pushed with lua_pushstring as a plain Lua string, not through
			    // translator.Push like the other fields.
			    LuaAPI.lua_pushstring(L, gen_to_be_invoked.url);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_audioType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.audioType);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_resourceType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.resourceType);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_luaCallback(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
				    // The new value sits in slot 2. GetDelegate turns the Lua value there into a
				    // WebResourceLoaderDelegate that C# code can later invoke through luaCallback.
				    WebResourceLoader.WebResourceLoaderDelegate gen_value = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 2);
				    gen_to_be_invoked.luaCallback = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_url(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
			    // Setters follow obj.field = value: the object is in slot 1 and the value in slot
			    // 2.
			    gen_to_be_invoked.url = LuaAPI.lua_tostring(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_audioType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
                // The enum is read through the translator's conversion, the same way the
                // constructor reads WebResourceType.
                UnityEngine.AudioType gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.audioType = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_resourceType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceLoader gen_to_be_invoked = (WebResourceLoader)translator.FastGetCSObj(L, 1);
                WebResourceLoader.WebResourceType gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.resourceType = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
