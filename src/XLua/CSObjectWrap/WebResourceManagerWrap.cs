/*
 * Makes WebResourceManager usable from Lua. It exposes nine instance methods and the managerObject
 * field on instances, and the static sharedInstance on the class itself. Most loading methods take
 * a file name in slot 2 and a WebResourceLoaderDelegate built from a Lua function in slot 3. They
 * return the C# method's bool to Lua while the delegate is kept for later use. LoadAudio also
 * reads a UnityEngine.AudioType in slot 3, which moves its callback to slot 4. Every callback
 * turns C# exceptions into Lua errors, and its return value counts the values it pushed.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;

    public class WebResourceManagerWrap
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(WebResourceManager);
			// The counts 0, 9, 1, 1 match the nine methods, one getter and one setter registered
			// below. Keep them matched when the registrations change.
			Utils.BeginObjectRegister(type, L, translator, 0, 9, 1, 1);
			
			// Awake is registered like any other method, so Lua can call it directly on an
			// instance.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Awake", _m_Awake);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsAvaliableParams", _m_IsAvaliableParams);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadTexture", _m_LoadTexture);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadSprite", _m_LoadSprite);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadAudio", _m_LoadAudio);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadMp3AtPath", _m_LoadMp3AtPath);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadWavAtPath", _m_LoadWavAtPath);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadWav", _m_LoadWav);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadMp3", _m_LoadMp3);
            
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "managerObject", _g_get_managerObject);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "managerObject", _s_set_managerObject);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The last two counts, 1 and 1, match the single static getter and setter for
		    // sharedInstance registered before EndClassRegister.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 1, 1);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "sharedInstance", _g_get_sharedInstance);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "sharedInstance", _s_set_sharedInstance);
            
			Utils.EndClassRegister(type, L, translator);
		}
		
		
		/// <summary>
		/// The attribute lets this static method be passed to native code as a callback, as Unity's
		/// ahead-of-time builds require for Lua functions.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		    
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    // Slot 1 is not a constructor argument, so a call with no arguments leaves a stack
			    // of exactly one. Any extra argument makes the top 2 or more and takes the error
			    // branch.
			    if(LuaAPI.lua_gettop(L) == 1)
			    {
				    WebResourceManager gen_ret = new WebResourceManager();
				    translator.Push(L, gen_ret);
                    
			    }
			    else
			    {
				    return LuaAPI.luaL_error(L, "invalid arguments to WebResourceManager constructor!");
			    }
			    
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
			return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Awake(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    // Slot 1 is the receiver of manager:Awake(). A non-manager value fails the cast
			    // and becomes a Lua error through the catch.
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			        gen_to_be_invoked.Awake(  );
            
			    
			    
			    return 0;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsAvaliableParams(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        // For manager:IsAvaliableParams(name, cb), slot 1 holds the manager, slot 2
			        // the name and slot 3 the callback.
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    // The bool result is pushed as a Lua boolean, so the callback returns 1.
				    bool gen_ret = gen_to_be_invoked.IsAvaliableParams( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadTexture(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    // LoadTexture's bool comes back at once as the single Lua result. Anything the
				    // delegate receives reaches Lua separately, when C# invokes it.
				    bool gen_ret = gen_to_be_invoked.LoadTexture( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadSprite(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    bool gen_ret = gen_to_be_invoked.LoadSprite( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadAudio(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        // LoadAudio shifts the layout: manager:LoadAudio(name, audioType, cb) puts the
			        // enum in slot 3 and the callback in slot 4.
			        UnityEngine.AudioType _type;translator.Get(L, 3, out _type);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 4);
			        
				    bool gen_ret = gen_to_be_invoked.LoadAudio( _filename, _type, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadMp3AtPath(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    // LoadMp3AtPath, LoadWavAtPath, LoadWav and LoadMp3 share the same (name,
				    // callback) slot layout and bool result as LoadTexture.
				    bool gen_ret = gen_to_be_invoked.LoadMp3AtPath( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadWavAtPath(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    bool gen_ret = gen_to_be_invoked.LoadWavAtPath( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadWav(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    bool gen_ret = gen_to_be_invoked.LoadWav( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadMp3(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
            
			    
			        string _filename = LuaAPI.lua_tostring(L, 2);
			        WebResourceLoader.WebResourceLoaderDelegate _callback = translator.GetDelegate<WebResourceLoader.WebResourceLoaderDelegate>(L, 3);
			        
				    bool gen_ret = gen_to_be_invoked.LoadMp3( _filename, _callback );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_managerObject(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
                // managerObject is pushed through the translator, so Lua receives the GameObject
                // as an object reference.
                translator.Push(L, gen_to_be_invoked.managerObject);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_sharedInstance(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Static getters have no receiver, so nothing is read from the stack before the
                // push.
                translator.Push(L, WebResourceManager.sharedInstance);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_managerObject(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebResourceManager gen_to_be_invoked = (WebResourceManager)translator.FastGetCSObj(L, 1);
				    // The value in slot 2 is fetched as UnityEngine.GameObject and cast. A value
				    // that does not produce a GameObject causes an exception, which is reported as
				    // a Lua error.
				    UnityEngine.GameObject gen_value = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
				    gen_to_be_invoked.managerObject = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_sharedInstance(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    // A static setter has no receiver, so the new value is read from slot 1 rather
                    // than slot 2. It replaces the class-wide sharedInstance for all callers.
                    WebResourceManager gen_value = (WebResourceManager)translator.GetObject(L, 1, typeof(WebResourceManager));
					WebResourceManager.sharedInstance = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
