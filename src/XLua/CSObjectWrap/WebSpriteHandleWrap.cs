/*
 * Makes WebSpriteHandle usable from Lua. It exposes a no-argument constructor, the user
 * bookkeeping methods IsHaveUser, UserCount, CacheUser and RemoveUser, Recycle, and read/write
 * access to the texutre sprite and the userCache dictionary. User methods take a string key in
 * slot 2 next to the handle in slot 1. Queries push a boolean or integer, while mutating calls
 * push nothing. Exceptions from the C# side are caught in every callback and raised as Lua errors
 * that include the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;

    public class WebSpriteHandleWrap
    {
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(WebSpriteHandle);
			// The counts 0, 5, 2, 2 match the five methods, two getters and two setters registered
			// below.
			Utils.BeginObjectRegister(type, L, translator, 0, 5, 2, 2);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsHaveUser", _m_IsHaveUser);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UserCount", _m_UserCount);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "CacheUser", _m_CacheUser);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveUser", _m_RemoveUser);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Recycle", _m_Recycle);
            
			
			// The registered strings are the exact names Lua code must use, so the field is
			// reached from Lua as texutre.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "texutre", _g_get_texutre);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "userCache", _g_get_userCache);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "texutre", _s_set_texutre);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "userCache", _s_set_userCache);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Besides the constructor, the class table has no static fields registered.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			
			Utils.EndClassRegister(type, L, translator);
		}
		
		
		/// <summary>
		/// The attribute lets this static method be passed to native code as a callback, which
		/// Unity's ahead-of-time builds need.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		    
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    // No-argument construction only: slot 1 is not an argument, so a stack of exactly
			    // one is the single accepted shape.
			    if(LuaAPI.lua_gettop(L) == 1)
			    {
				    WebSpriteHandle gen_ret = new WebSpriteHandle();
				    translator.Push(L, gen_ret);
                    
			    }
			    else
			    {
				    return LuaAPI.luaL_error(L, "invalid arguments to WebSpriteHandle constructor!");
			    }
			    
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
			return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsHaveUser(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
            
			    
			        // For handle:IsHaveUser("name"), slot 1 is the handle and slot 2 the user
			        // string.
			        string _user = LuaAPI.lua_tostring(L, 2);
			        
				    bool gen_ret = gen_to_be_invoked.IsHaveUser( _user );
				    LuaAPI.lua_pushboolean(L, gen_ret);
			    
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_UserCount(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
            
                
                    // UserCount's int is pushed with xlua_pushinteger, so Lua receives an integer
                    // value.
                    int gen_ret = gen_to_be_invoked.UserCount(  );
                    LuaAPI.xlua_pushinteger(L, gen_ret);
            
			    
			    
			    return 1;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CacheUser(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
            
			    
			        string _user = LuaAPI.lua_tostring(L, 2);
			        
			        // CacheUser returns nothing, so the callback returns 0 and Lua gets no result.
			        gen_to_be_invoked.CacheUser( _user );
			        
			    
			    
			    return 0;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemoveUser(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
            
			    
			        string _user = LuaAPI.lua_tostring(L, 2);
			        
			        // RemoveUser reads its key from slot 2 like CacheUser, so add and remove calls
			        // from Lua must pass the same string to match.
			        gen_to_be_invoked.RemoveUser( _user );
			        
			    
			    
			    return 0;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Recycle(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
            
			        // Recycle takes no arguments beyond the receiver in slot 1.
			        gen_to_be_invoked.Recycle(  );
            
			    
			    
			    return 0;
		    } catch(Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_texutre(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.texutre);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_userCache(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
                // userCache is pushed as the dictionary object through the translator, not as a
                // Lua table copy.
                translator.Push(L, gen_to_be_invoked.userCache);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_texutre(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
				    // Slot 2 must yield a UnityEngine.Sprite. Another object fails the cast, and
				    // the catch reports it as a Lua error.
				    UnityEngine.Sprite gen_value = (UnityEngine.Sprite)translator.GetObject(L, 2, typeof(UnityEngine.Sprite));
				    gen_to_be_invoked.texutre = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_userCache(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebSpriteHandle gen_to_be_invoked = (WebSpriteHandle)translator.FastGetCSObj(L, 1);
				    // The setter replaces the whole Dictionary<string,bool> with the object
				    // fetched from slot 2. Entries recorded through CacheUser on the previous
				    // dictionary are not carried over by this code.
				    System.Collections.Generic.Dictionary<string,bool> gen_value = (System.Collections.Generic.Dictionary<string,bool>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string,bool>));
				    gen_to_be_invoked.userCache = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
