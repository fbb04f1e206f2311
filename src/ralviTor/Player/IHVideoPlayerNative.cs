/*
 * Binds the exported functions of the native ralviTorPlayer library through P/Invoke, and routes
 * the events that library raises to per-player managed handlers. Each player is addressed by a
 * string id that is passed to every per-player call and arrives as the first argument of every
 * event. The first SharedInstance call builds the singleton, and its constructor registers nine
 * static handlers with the native side. Each handler then looks up the event's player id in
 * mCallbacks and forwards the event to the stored IHVideoPlayerNativeCallback. Events for ids that
 * have no entry are dropped. For that reason, SharedInstance and addCallback must run before a
 * player's events are expected.
 */
using AOT;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ralviTor.Player
{
    public class IHVideoPlayerNative
    {
        // Define the callback types that will be invoked by native code.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onSharedTextureChangedDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId, int w, int h, System.IntPtr textureId);

        /// <summary>
        /// Every delegate uses Cdecl, matching the DllImports below. Each delegate takes the player
        /// id first, and the handlers use it as the key into mCallbacks.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onSharedTextureContentNeedsUpdateDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onPlaybackStateChangedDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId, int state);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onLoadStateChangedDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId, int state);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onPlaybackDidFinishDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId, int reason);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onMovieSizeAvailableDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId);

        /// <summary>
        /// The speed is a 64-bit long, so the native side must pass a 64-bit integer here. This
        /// matches the return type of NumberOfBytesTransferred.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onMovieDownloadSpeedChangedDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId, long speed);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onFirstFrameDecodedDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void onFirstFrameRenderedDelegate([MarshalAs(UnmanagedType.LPTStr)] string playerId);

        /// <summary>
        /// Every DllImport below names this constant, so the native library name is set in this one
        /// place.
        /// </summary>
        public const string MyLibName = "ralviTorPlayer";

        /// <summary>
        /// The nine handlers are positional. The native side tells events apart by argument slot,
        /// so the order of arguments in the constructor must match this parameter order exactly.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativeyRegisterCallback(onSharedTextureChangedDelegate on_shared_texture_changed_handler,
                                                                     onSharedTextureContentNeedsUpdateDelegate on_shared_texture_content_needs_update_handler,
                                                                     onPlaybackStateChangedDelegate on_playback_state_changed_handler,
                                                                     onLoadStateChangedDelegate on_load_state_changed_handler,
                                                                     onPlaybackDidFinishDelegate on_playback_did_finish_handler,
                                                                     onMovieSizeAvailableDelegate on_movie_size_available_handler,
                                                                     onMovieDownloadSpeedChangedDelegate on_movie_download_speed_changed_handler,
                                                                     onFirstFrameDecodedDelegate on_first_frame_decoded_handler,
                                                                     onFirstFrameRenderedDelegate on_first_frame_rendered_handler);

        /// <summary>
        /// Unlike the per-player imports below, this function and the pause one take no player id.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativeOnApplicationFocus(bool hasFocus);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativeOnApplicationPause(bool pauseStatus);

        /// <summary>
        /// The LPStr return is copied into a managed string by the marshaller. decodeType crosses
        /// as a raw int, and this file gives its values no meaning.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string IHVideoPlayerNativeCreateVideoPlayer(string url, int decodeType);

        /// <summary>
        /// This only touches native state. The entry in mCallbacks stays until removeCallback is
        /// called separately for the same id.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativeDestroyVideoPlayer(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativePlay(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativePause(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativeStop(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativePrepare(string playerId);

        /// <summary>
        /// The time is a float, the same type that Duration and CurrentPlaybackTime return, so a
        /// value read from either can be passed straight back.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IHVideoPlayerNativeSeekToTime(string playerId, float time);

        /// <summary>
        /// With no MarshalAs, a bool return is marshalled by default as a 4-byte Win32 BOOL. The
        /// native export must return that width.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IHVideoPlayerNativeIsPlaying(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IHVideoPlayerNativeIsPrepared(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern float IHVideoPlayerNativeDuration(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern float IHVideoPlayerNativeCurrentPlaybackTime(string playerId);

        /// <summary>
        /// Returns the state as a raw int, and this file maps it to no enum. The same is true of
        /// LoadState below.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IHVideoPlayerNativePlaybackState(string playerId);

        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IHVideoPlayerNativeLoadState(string playerId);

        /// <summary>
        /// Returns a 64-bit count, so large byte totals do not wrap the way they would in an int.
        /// </summary>
        [DllImport(MyLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long IHVideoPlayerNativeNumberOfBytesTransferred(string playerId);

        // Singleton instance.
        private static IHVideoPlayerNative instance;

        /// <summary>
        /// These static initialisers convert the handler methods to delegates before any instance
        /// exists. That way the constructor always passes non-null delegates.
        /// </summary>
        private static readonly onSharedTextureChangedDelegate keptSharedTextureChanged = onSharedTextureChangedHandler;
        private static readonly onSharedTextureContentNeedsUpdateDelegate keptSharedTextureContentNeedsUpdate = onSharedTextureContentNeedsUpdateHandler;
        private static readonly onPlaybackStateChangedDelegate keptPlaybackStateChanged = onPlaybackStateChangedHandler;
        private static readonly onLoadStateChangedDelegate keptLoadStateChanged = onLoadStateChangedHandler;
        private static readonly onPlaybackDidFinishDelegate keptPlaybackDidFinish = onPlaybackDidFinishHandler;
        private static readonly onMovieSizeAvailableDelegate keptMovieSizeAvailable = onMovieSizeAvailableHandler;
        private static readonly onMovieDownloadSpeedChangedDelegate keptMovieDownloadSpeedChanged = onMovieDownloadSpeedChangedHandler;
        private static readonly onFirstFrameDecodedDelegate keptFirstFrameDecoded = onFirstFrameDecodedHandler;
        private static readonly onFirstFrameRenderedDelegate keptFirstFrameRendered = onFirstFrameRenderedHandler;

        // Dictionary mapping playerIds to their associated callbacks.
        private Dictionary<string, IHVideoPlayerNativeCallback> mCallbacks = new Dictionary<string, IHVideoPlayerNativeCallback>();

        // Retrieve the singleton instance.
        public static IHVideoPlayerNative SharedInstance()
        {
            // The first call creates the instance and so triggers the one native registration.
            // Every later call returns that same object.
            if (instance == null)
            {
                instance = new IHVideoPlayerNative();
            }
            return instance;
        }

        // Private constructor registers native callbacks.
        private IHVideoPlayerNative()
        {
            // The handlers passed here are static methods, as MonoPInvokeCallback requires on AOT
            // platforms, held in static fields so that the delegates native code calls are never
            // collected. Registration happens once, when the singleton is first built.
            IHVideoPlayerNativeyRegisterCallback(keptSharedTextureChanged,
                                                 keptSharedTextureContentNeedsUpdate,
                                                 keptPlaybackStateChanged,
                                                 keptLoadStateChanged,
                                                 keptPlaybackDidFinish,
                                                 keptMovieSizeAvailable,
                                                 keptMovieDownloadSpeedChanged,
                                                 keptFirstFrameDecoded,
                                                 keptFirstFrameRendered);
        }

        // Add a callback handler for a specific playerId.
        public void addCallback(string playerId, IHVideoPlayerNativeCallback callback)
        {
            // The first registration for an id wins. For example, a second addCallback("p1", b)
            // after addCallback("p1", a) is ignored without any error, so a caller must call
            // removeCallback first to replace a handler.
            if (mCallbacks.ContainsKey(playerId))
            {
                return;
            }
            // Dictionary accepts a null value, which is why the handlers below use ?. when
            // invoking.
            mCallbacks.Add(playerId, callback);
        }

        // Remove the callback handler for a specific playerId.
        public void removeCallback(string playerId)
        {
            // Removing an id that was never added, or was already removed, does nothing.
            if (mCallbacks.ContainsKey(playerId))
            {
                mCallbacks.Remove(playerId);
            }
        }

        // Static callback methods called by native code.
        [MonoPInvokeCallback(typeof(onSharedTextureChangedDelegate))]
        public static void onSharedTextureChangedHandler(string playerId, int w, int h, System.IntPtr textureId)
        {
            // This reads the static instance directly, so native code must not raise events before
            // SharedInstance has assigned it. An id with no entry drops the event.
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // The width, height and texture pointer are forwarded unchanged. This class
                // neither reads nor owns the texture behind textureId.
                callback?.OnSharedTextureChanged(playerId, w, h, textureId);
            }
        }

        [MonoPInvokeCallback(typeof(onSharedTextureContentNeedsUpdateDelegate))]
        public static void onSharedTextureContentNeedsUpdateHandler(string playerId)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // Only the id is passed on, so the callback must fetch anything else it needs
                // through the imports above.
                callback?.OnSharedTextureContentNeedsUpdate(playerId);
            }
        }

        [MonoPInvokeCallback(typeof(onPlaybackStateChangedDelegate))]
        public static void onPlaybackStateChangedHandler(string playerId, int state)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // The state int is forwarded as received, with no check against any set of known
                // values.
                callback?.OnPlaybackStateChanged(playerId, state);
            }
        }

        [MonoPInvokeCallback(typeof(onLoadStateChangedDelegate))]
        public static void onLoadStateChangedHandler(string playerId, int state)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // The load state is forwarded as a raw int, just as the playback state is.
                callback?.OnLoadStateChanged(playerId, state);
            }
        }

        [MonoPInvokeCallback(typeof(onPlaybackDidFinishDelegate))]
        public static void onPlaybackDidFinishHandler(string playerId, int reason)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // The reason int is forwarded uninterpreted. The entry stays in mCallbacks after a
                // finish event.
                callback?.OnPlaybackDidFinish(playerId, reason);
            }
        }

        [MonoPInvokeCallback(typeof(onMovieSizeAvailableDelegate))]
        public static void onMovieSizeAvailableHandler(string playerId)
        {
            // This is the only handler that logs. It logs on every call and before the lookup, so
            // it also logs events for ids that have no callback.
            Debug.Log("onMovieSizeAvailableHandler " + playerId);
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // Only the id is sent, so the callback has to query the size itself through the
                // native side.
                callback?.OnMovieSizeAvailable(playerId);
            }
        }

        [MonoPInvokeCallback(typeof(onFirstFrameDecodedDelegate))]
        public static void onFirstFrameDecodedHandler(string playerId)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // Decoding and rendering of the first frame arrive as two separate events through
                // two separate native slots.
                callback?.OnFirstFrameDecoded(playerId);
            }
        }

        [MonoPInvokeCallback(typeof(onFirstFrameRenderedDelegate))]
        public static void onFirstFrameRenderedHandler(string playerId)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // This is forwarded in the same way as the decoded event, with nothing in this
                // class linking the two events.
                callback?.OnFirstFrameRendered(playerId);
            }
        }

        [MonoPInvokeCallback(typeof(onMovieDownloadSpeedChangedDelegate))]
        public static void onMovieDownloadSpeedChangedHandler(string playerId, long speed)
        {
            if (instance.mCallbacks.ContainsKey(playerId))
            {
                IHVideoPlayerNativeCallback callback = instance.mCallbacks[playerId];
                // The speed value is passed through unchanged as a long.
                callback?.OnMovieDownloadSpeedChanged(playerId, speed);
            }
        }
    }
}
