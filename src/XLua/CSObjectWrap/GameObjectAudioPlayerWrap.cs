/*
 * Exposes GameObjectAudioPlayer to Lua through XLua: __Register installs the instance methods, one
 * static function, one static property and a constructor, and each static callback below is what
 * Lua runs for the matching name. Every instance callback takes the same path: find the
 * ObjectTranslator for the calling Lua state, take the receiver from stack slot 1, read any
 * arguments from slot 2 onward, call the C# member, push any result and return how many values it
 * pushed. A C# exception inside that path is caught and raised in Lua through luaL_error instead
 * of leaving the callback.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    public class GameObjectAudioPlayerWrap 
    {
        public static void __Register(IntPtr L)
        {
			// The translator is looked up by the Lua state pointer. Each callback repeats this
			// lookup rather than caching it, so it works for whichever state invokes it.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(GameObjectAudioPlayer);
			// The 21 here equals the number of METHOD_IDX registrations that follow, so adding or
			// removing an instance method means changing this count too. The other counts are
			// zero, matching the absence of instance getters and setters.
			Utils.BeginObjectRegister(type, L, translator, 0, 21, 0, 0, -1);
			
			
			// Lua names are the C# names unchanged. Lua code calls them with colon syntax, e.g.
			// player:play_with_url(u), which places the player at slot 1 and u at slot 2.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetDelegate", _m_SetDelegate);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "play_audio", _m_play_audio);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "get_guid", _m_get_guid);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "play_with_file", _m_play_with_file);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "is_contain_url", _m_is_contain_url);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "is_contain_path", _m_is_contain_path);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "play_with_url", _m_play_with_url);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "pause", _m_pause);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "resume", _m_resume);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAudioClipLength", _m_GetAudioClipLength);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "auto_destroy", _m_auto_destroy);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "get_state", _m_get_state);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "is_complete", _m_is_complete);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "die", _m_die);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "get_current_time", _m_get_current_time);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "is_playing", _m_is_playing);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "is_pause", _m_is_pause);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "stop", _m_stop);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "set_loop", _m_set_loop);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "set_volume", _m_set_volume);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "play", _m_play);
			
			
			// The Begin/End pair brackets the instance RegisterFunc calls, so any new instance
			// method must be registered between them and before the class registration starts.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Static side: __CreateInstance handles calls made on the class itself. The getter and
		    // setter counts of 1 and 1 match the single autoGUID getter and setter registered
		    // below.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 1, 1);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GeneratorGUID", _m_GeneratorGUID_xlua_st_);
			
			 
			// autoGUID gets separate getter and setter callbacks, so reads and writes from Lua go
			// straight to the C# static member with no caching on the Lua side.
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "autoGUID", _g_get_autoGUID);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "autoGUID", _s_set_autoGUID);
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the bare call is accepted. With exactly one value on the stack, the
                // no-argument constructor runs. Any extra argument skips this branch and ends in
                // the invalid-arguments error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
					GameObjectAudioPlayer gen_ret = new GameObjectAudioPlayer();
					// Pushes the new object into Lua; the 1 returned is the count of results, as
					// the Lua C-function convention requires.
					translator.Push(L, gen_ret);
                    return 1;
                }
				
            }
            catch(Exception gen_e) {
                // The message appends the exception's ToString, so the Lua error carries the C#
                // exception type and message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count did not match, not when the constructor itself
            // threw.
            return LuaAPI.luaL_error(L, "invalid arguments to GameObjectAudioPlayer constructor!");
            
        }
        
		
        
		
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GeneratorGUID_xlua_st_(IntPtr L)
        {
            try {
            
                {
                    
                        // Static call: nothing is read from the stack, so any arguments passed
                        // from Lua are ignored. The int result is pushed as a Lua integer.
                        int gen_ret = GameObjectAudioPlayer.GeneratorGUID(  );
                        LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    return 1;
                }
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetDelegate(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                // The receiver at slot 1 is cast to GameObjectAudioPlayer. If Lua calls the method
                // with dot syntax or on another object, the cast or the call throws and the catch
                // reports it as a Lua error.
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                // Converts the Lua value at slot 2 into an AudioPlayerDelegate through the
                // translator, so a Lua function can be passed in as the player's callback.
                GameObjectAudioPlayer.AudioPlayerDelegate gen_param0 = translator.GetDelegate<GameObjectAudioPlayer.AudioPlayerDelegate>(L, 2);
                
                gen_to_be_invoked.SetDelegate( gen_param0 );
                
                
                
                // Returns 0 because SetDelegate returns nothing. The returned count must equal the
                // number of values pushed.
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_play_audio(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted with AudioClip as the target type. If the translator yields
                // an object of some other type, the explicit cast throws and the failure surfaces
                // as a Lua error.
                UnityEngine.AudioClip gen_param0 = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                
                gen_to_be_invoked.play_audio( gen_param0 );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_get_guid(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        int gen_ret = gen_to_be_invoked.get_guid(  );
                        // The int from get_guid is pushed as a Lua integer, and the 1 returned
                        // below tells Lua there is one result.
                        LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_play_with_file(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                // The file path is read from slot 2 with lua_tostring and no type check before it
                // is handed to play_with_file.
                string gen_param0 = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.play_with_file( gen_param0 );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_is_contain_url(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                string gen_param0 = LuaAPI.lua_tostring(L, 2);
                
                    bool gen_ret = gen_to_be_invoked.is_contain_url( gen_param0 );
                    // The bool result is pushed as a Lua boolean, so Lua sees true or false rather
                    // than a number.
                    LuaAPI.lua_pushboolean(L, gen_ret);
                
                
                
                return 1;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_is_contain_path(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                string gen_param0 = LuaAPI.lua_tostring(L, 2);
                
                    bool gen_ret = gen_to_be_invoked.is_contain_path( gen_param0 );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                
                
                
                return 1;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_play_with_url(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                string gen_param0 = LuaAPI.lua_tostring(L, 2);
                
                // Same shape as play_with_file: slot 2 is read as a string and passed on, and
                // nothing is pushed back.
                gen_to_be_invoked.play_with_url( gen_param0 );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_pause(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.pause(  );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_resume(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.resume(  );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAudioClipLength(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        float gen_ret = gen_to_be_invoked.GetAudioClipLength(  );
                        // The float clip length is pushed as a Lua number, which widens it to
                        // double; it is not rounded.
                        LuaAPI.lua_pushnumber(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_auto_destroy(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
            
                // Two accepted forms are told apart by stack size and type. p:auto_destroy(false)
                // has two slots with a boolean at slot 2 and passes false. p:auto_destroy() has
                // one slot and takes the next branch.
                if(LuaAPI.lua_gettop(L) == 2 && LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2))
                {
                    bool _destroy = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.auto_destroy( _destroy );
                    
                    
                    
                    return 0;
                }
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    // With no argument, true is passed, so the bare call means auto_destroy(true).
                    gen_to_be_invoked.auto_destroy( true );
                    
                    
                    return 0;
                }
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when neither form matches. For example, p:auto_destroy(1) has two slots but
            // a number at slot 2, and p:auto_destroy(true, 1) has three slots; both end here.
            return LuaAPI.luaL_error(L, "invalid arguments to GameObjectAudioPlayer.auto_destroy!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_get_state(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        int gen_ret = gen_to_be_invoked.get_state(  );
                        // get_state's int is pushed as a Lua integer; this callback does not map
                        // it to any names.
                        LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_is_complete(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        bool gen_ret = gen_to_be_invoked.is_complete(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_die(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                // die takes no arguments and pushes nothing back; the receiver at slot 1 is all it
                // reads.
                gen_to_be_invoked.die(  );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_get_current_time(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        float gen_ret = gen_to_be_invoked.get_current_time(  );
                        // get_current_time returns a float, pushed as a Lua number.
                        LuaAPI.lua_pushnumber(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_is_playing(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        bool gen_ret = gen_to_be_invoked.is_playing(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_is_pause(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        bool gen_ret = gen_to_be_invoked.is_pause(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
                
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_stop(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.stop(  );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_set_loop(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                // lua_toboolean follows Lua truthiness: only nil and false give false. So
                // p:set_loop(0) enables looping, because 0 is truthy in Lua, and p:set_loop()
                // disables it, because the missing slot reads as nil.
                bool gen_param0 = LuaAPI.lua_toboolean(L, 2);
                
                gen_to_be_invoked.set_loop( gen_param0 );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_set_volume(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
                // lua_tonumber gives 0 for a value it cannot convert and does not raise an error.
                // It converts numeric strings, so p:set_volume("0.5") passes 0.5, and
                // p:set_volume() passes 0. The double is then narrowed to float.
                float gen_param0 = (float)LuaAPI.lua_tonumber(L, 2);
                
                gen_to_be_invoked.set_volume( gen_param0 );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_play(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                GameObjectAudioPlayer gen_to_be_invoked = (GameObjectAudioPlayer)translator.FastGetCSObj(L, 1);
            
            
                // play takes no arguments; the source it plays is whatever the player already
                // holds.
                gen_to_be_invoked.play(  );
                
                
                
                return 0;
            } catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_autoGUID(IntPtr L)
        {
		    try {
			
                    // Pushes the current static value as a Lua integer. The return of 1 sits after
                    // the try, so it runs only when the push did not throw.
                    LuaAPI.xlua_pushinteger(L, GameObjectAudioPlayer.autoGUID);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_autoGUID(IntPtr L)
        {
		    try {
			
                // The static setter reads the new value from slot 1, since no receiver object is
                // involved. It converts the value to an integer before assigning.
                GameObjectAudioPlayer.autoGUID = LuaAPI.xlua_tointeger(L, 1);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
