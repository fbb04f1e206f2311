#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ralviTorPlayerIHVideoPlayerNativeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ralviTor.Player.IHVideoPlayerNative);
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0);
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "addCallback", _m_addCallback);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "removeCallback", _m_removeCallback);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 29, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SharedInstance", _m_SharedInstance_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeyRegisterCallback", _m_IHVideoPlayerNativeyRegisterCallback_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onSharedTextureChangedHandler", _m_onSharedTextureChangedHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onSharedTextureContentNeedsUpdateHandler", _m_onSharedTextureContentNeedsUpdateHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onPlaybackStateChangedHandler", _m_onPlaybackStateChangedHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onLoadStateChangedHandler", _m_onLoadStateChangedHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onPlaybackDidFinishHandler", _m_onPlaybackDidFinishHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onMovieSizeAvailableHandler", _m_onMovieSizeAvailableHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onFirstFrameDecodedHandler", _m_onFirstFrameDecodedHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onFirstFrameRenderedHandler", _m_onFirstFrameRenderedHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "onMovieDownloadSpeedChangedHandler", _m_onMovieDownloadSpeedChangedHandler_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeOnApplicationFocus", _m_IHVideoPlayerNativeOnApplicationFocus_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeOnApplicationPause", _m_IHVideoPlayerNativeOnApplicationPause_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeCreateVideoPlayer", _m_IHVideoPlayerNativeCreateVideoPlayer_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeDestroyVideoPlayer", _m_IHVideoPlayerNativeDestroyVideoPlayer_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativePlay", _m_IHVideoPlayerNativePlay_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativePause", _m_IHVideoPlayerNativePause_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeStop", _m_IHVideoPlayerNativeStop_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativePrepare", _m_IHVideoPlayerNativePrepare_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeSeekToTime", _m_IHVideoPlayerNativeSeekToTime_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeIsPlaying", _m_IHVideoPlayerNativeIsPlaying_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeIsPrepared", _m_IHVideoPlayerNativeIsPrepared_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeDuration", _m_IHVideoPlayerNativeDuration_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeCurrentPlaybackTime", _m_IHVideoPlayerNativeCurrentPlaybackTime_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativePlaybackState", _m_IHVideoPlayerNativePlaybackState_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeLoadState", _m_IHVideoPlayerNativeLoadState_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IHVideoPlayerNativeNumberOfBytesTransferred", _m_IHVideoPlayerNativeNumberOfBytesTransferred_xlua_st_);
			
			
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MyLibName", "ralviTorPlayer");

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "ralviTor.Player.IHVideoPlayerNative does not have a constructor!");
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SharedInstance_xlua_st_(RealStatePtr L)
        {
			try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
					ralviTor.Player.IHVideoPlayerNative __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.SharedInstance();
					translator.Push(L, __cl_gen_ret);
                    
                
                
                return 1;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeyRegisterCallback_xlua_st_(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                    ralviTor.Player.IHVideoPlayerNative.onSharedTextureChangedDelegate _IHOnSharedTextureChangedCallback = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onSharedTextureChangedDelegate>(L, 1);
                    ralviTor.Player.IHVideoPlayerNative.onSharedTextureContentNeedsUpdateDelegate _IHOnSharedTextureContentNeedsUpdateCallback = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onSharedTextureContentNeedsUpdateDelegate>(L, 2);
                    ralviTor.Player.IHVideoPlayerNative.onPlaybackStateChangedDelegate _IHOnPlaybackStateChangedCallback = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onPlaybackStateChangedDelegate>(L, 3);
                    ralviTor.Player.IHVideoPlayerNative.onLoadStateChangedDelegate _IHOnLoadStateChangedCallback = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onLoadStateChangedDelegate>(L, 4);
                    ralviTor.Player.IHVideoPlayerNative.onPlaybackDidFinishDelegate _IHOnPlaybackDidFinish = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onPlaybackDidFinishDelegate>(L, 5);
                    ralviTor.Player.IHVideoPlayerNative.onMovieSizeAvailableDelegate _IHOnMovieSizeAvailable = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onMovieSizeAvailableDelegate>(L, 6);
                    ralviTor.Player.IHVideoPlayerNative.onMovieDownloadSpeedChangedDelegate _IHOnMovieDownloadSpeedChanged = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onMovieDownloadSpeedChangedDelegate>(L, 7);
                    ralviTor.Player.IHVideoPlayerNative.onFirstFrameDecodedDelegate _IHOnFirstFrameDecoded = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onFirstFrameDecodedDelegate>(L, 8);
                    ralviTor.Player.IHVideoPlayerNative.onFirstFrameRenderedDelegate _IHOnFirstFrameRendered = translator.GetDelegate<ralviTor.Player.IHVideoPlayerNative.onFirstFrameRenderedDelegate>(L, 9);
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeyRegisterCallback( _IHOnSharedTextureChangedCallback, _IHOnSharedTextureContentNeedsUpdateCallback, _IHOnPlaybackStateChangedCallback, _IHOnLoadStateChangedCallback, _IHOnPlaybackDidFinish, _IHOnMovieSizeAvailable, _IHOnMovieDownloadSpeedChanged, _IHOnFirstFrameDecoded, _IHOnFirstFrameRendered );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
		
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_addCallback(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ralviTor.Player.IHVideoPlayerNative __cl_gen_to_be_invoked = (ralviTor.Player.IHVideoPlayerNative)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string _uniquedIdentifier = LuaAPI.lua_tostring(L, 2);
                    ralviTor.Player.IHVideoPlayerNativeCallback _callback = (ralviTor.Player.IHVideoPlayerNativeCallback)translator.GetObject(L, 3, typeof(ralviTor.Player.IHVideoPlayerNativeCallback));
                    
                    __cl_gen_to_be_invoked.addCallback( _uniquedIdentifier, _callback );
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_removeCallback(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                ralviTor.Player.IHVideoPlayerNative __cl_gen_to_be_invoked = (ralviTor.Player.IHVideoPlayerNative)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string _uniquedIdentifier = LuaAPI.lua_tostring(L, 2);
                    
                    __cl_gen_to_be_invoked.removeCallback( _uniquedIdentifier );
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onSharedTextureChangedHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    int textureId = LuaAPI.xlua_tointeger(L, 2);
                    int touluxTex2DId = LuaAPI.xlua_tointeger(L, 3);
                    System.IntPtr extraInfo = LuaAPI.lua_touserdata(L, 4);
                    
                    ralviTor.Player.IHVideoPlayerNative.onSharedTextureChangedHandler( contentURL, textureId, touluxTex2DId, extraInfo );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onSharedTextureContentNeedsUpdateHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.onSharedTextureContentNeedsUpdateHandler( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onPlaybackStateChangedHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    int playBackState = LuaAPI.xlua_tointeger(L, 2);
                    
                    ralviTor.Player.IHVideoPlayerNative.onPlaybackStateChangedHandler( contentURL, playBackState );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onLoadStateChangedHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    int loadState = LuaAPI.xlua_tointeger(L, 2);
                    
                    ralviTor.Player.IHVideoPlayerNative.onLoadStateChangedHandler( contentURL, loadState );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onPlaybackDidFinishHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    int reason = LuaAPI.xlua_tointeger(L, 2);
                    
                    ralviTor.Player.IHVideoPlayerNative.onPlaybackDidFinishHandler( contentURL, reason );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onMovieSizeAvailableHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.onMovieSizeAvailableHandler( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onFirstFrameDecodedHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.onFirstFrameDecodedHandler( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onFirstFrameRenderedHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.onFirstFrameRenderedHandler( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_onMovieDownloadSpeedChangedHandler_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    long bytesPerSecond = LuaAPI.lua_toint64(L, 2);
                    
                    ralviTor.Player.IHVideoPlayerNative.onMovieDownloadSpeedChangedHandler( contentURL, bytesPerSecond );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeOnApplicationFocus_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    bool arg0 = LuaAPI.lua_toboolean(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeOnApplicationFocus( arg0 );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeOnApplicationPause_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    bool pause = LuaAPI.lua_toboolean(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeOnApplicationPause( pause );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeCreateVideoPlayer_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    int tuluS2DID = LuaAPI.xlua_tointeger(L, 2);
                    
                    string __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeCreateVideoPlayer( contentURL, tuluS2DID );
                    LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeDestroyVideoPlayer_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeDestroyVideoPlayer( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativePlay_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativePlay( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativePause_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentUrl = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativePause( contentUrl );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeStop_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeStop( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativePrepare_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativePrepare( contentURL );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeSeekToTime_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    float time = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeSeekToTime( contentURL, time );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeIsPlaying_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    bool __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeIsPlaying( contentURL );
                    LuaAPI.lua_pushboolean(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeIsPrepared_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    bool __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeIsPrepared( contentURL );
                    LuaAPI.lua_pushboolean(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeDuration_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    float __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeDuration( contentURL );
                    LuaAPI.lua_pushnumber(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeCurrentPlaybackTime_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    float __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeCurrentPlaybackTime( contentURL );
                    LuaAPI.lua_pushnumber(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativePlaybackState_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    int __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativePlaybackState( contentURL );
                    LuaAPI.xlua_pushinteger(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeLoadState_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    int __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeLoadState( contentURL );
                    LuaAPI.xlua_pushinteger(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_IHVideoPlayerNativeNumberOfBytesTransferred_xlua_st_(RealStatePtr L)
        {
            
            try {
            
            
                {
                    string contentURL = LuaAPI.lua_tostring(L, 1);
                    
                    long __cl_gen_ret = ralviTor.Player.IHVideoPlayerNative.IHVideoPlayerNativeNumberOfBytesTransferred( contentURL );
                    LuaAPI.lua_pushint64(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
		
		
		
		
    }
}
