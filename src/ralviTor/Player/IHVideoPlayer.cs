/*
 * Wraps a native video player in a Unity component that shows its frames in a RawImage on the same
 * object. Init creates the native player and registers this object as its callback target under
 * the returned id; every property and control method then forwards that id to static native calls.
 * Native callbacks hand over a GPU texture handle, which is wrapped here and assigned to the
 * RawImage during OnRenderObject; other callbacks are relayed to the C# events. The reported video
 * size and the chosen aspect mode drive UpdateVideoSize, which resizes and centres this
 * RectTransform inside its parent.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ralviTor.Player
{
    public class IHVideoPlayer : MonoBehaviour, IHVideoPlayerNativeCallback {
        /// <summary>
        /// Shared native instance, used here only to add and remove this object as the callback
        /// target for its player id.
        /// </summary>
        private IHVideoPlayerNative _native;
        /// <summary>
        /// Null until Init returns; OnDestroy uses a null or empty id to skip teardown, and every
        /// call made before Init passes null.
        /// </summary>
        private string _nativePlayerId;
        private RawImage _rawImage;
        private Texture2D _sharedTexture;
        /// <summary>
        /// Set by native callbacks and cleared in OnRenderObject, so the RawImage is only assigned
        /// during Unity's render pass, not inside the callback itself.
        /// </summary>
        private bool _needsUpdateTexture;
        public string url;
        /// <summary>
        /// Width and height hold the video's pixel size from the last OnSharedTextureChanged; while
        /// either is zero, UpdateVideoSize does nothing.
        /// </summary>
        public uint width;
        public uint height;

        /// <summary>
        /// Both flags are recorded from Unity's focus and pause messages before those messages are
        /// passed on to the native side.
        /// </summary>
        private bool mApplicationRunning;
        private bool mApplicationFocused;

        public VideoAspectRatio aspectRatio;
        /// <summary>
        /// Setting through this property re-runs the layout at once; writing the public field
        /// directly does not.
        /// </summary>
        public VideoAspectRatio VideoAspectRatio {
            get => aspectRatio;
            set {
                aspectRatio = value;
                UpdateVideoSize();
            }
        }

        public IHVideoPlayer(){
            // Runs when Unity constructs the component, before Start; OnDestroy fetches the shared
            // instance again before it uses it.
            _native = IHVideoPlayerNative.SharedInstance();
        }

        // Exposed properties
        public bool IsPlaying => IHVideoPlayerNative.IHVideoPlayerNativeIsPlaying(_nativePlayerId);
    
        public VideoPlaybackState playbackState => (VideoPlaybackState)IHVideoPlayerNative.IHVideoPlayerNativePlaybackState(_nativePlayerId);

        public VideoLoadState  loadState => (VideoLoadState)IHVideoPlayerNative.IHVideoPlayerNativeLoadState(_nativePlayerId);

        /// <summary>
        /// Stalled is a bit flag within the load state, so it is tested with a mask, and the other
        /// load bits may be set at the same time.
        /// </summary>
        public bool isStalled => (loadState & VideoLoadState.Stalled) != 0;

        public float Duration => IHVideoPlayerNative.IHVideoPlayerNativeDuration(_nativePlayerId);

        public float CurrentPlaybackTime => IHVideoPlayerNative.IHVideoPlayerNativeCurrentPlaybackTime(_nativePlayerId);

        public long numberOfBytesTransferred => IHVideoPlayerNative.IHVideoPlayerNativeNumberOfBytesTransferred(_nativePlayerId);

        public Texture2D texture => _sharedTexture;

        /// <summary>
        /// Same value as Duration, widened to double.
        /// </summary>
        public double length => Duration;

        public bool isPrepared{
            get => IHVideoPlayerNative.IHVideoPlayerNativeIsPrepared(_nativePlayerId);
        }

        public bool isPaused{
            get => playbackState == VideoPlaybackState.Paused;
        }

        // Events
        public delegate void OnPlaybackStateChangedDelegate(VideoPlaybackState state);
    
        public delegate void OnLoadStateChangedDelegate(VideoLoadState state, bool isStalled);
    
        public delegate void OnPlaybackDidFinishDelegate(VideoPlaybackFinishReason reason);
    
        public delegate void OnMovieSizeAvailableDelegate(float duration);

        public delegate void OnMovieDownloadSpeedChangedDelegate(long speed);

        public delegate void OnFirstFrameDecodedDelegate();

        public delegate void OnFirstFrameRenderedDelegate();


        public float time {
            get => CurrentPlaybackTime;
            set {
                // Assigning time starts a native seek instead of storing a value, so reading it
                // straight back may not return the value just set.
                SeekToTime(value);
            }
        }

        private void Start() {
            // Requires a RawImage on the same GameObject; OnRenderObject and OnFirstFrameRendered
            // both dereference it without a null check.
            _rawImage = GetComponent<RawImage>();
        }

        private void OnApplicationFocus(bool hasFocus) {
            mApplicationFocused = hasFocus;
            IHVideoPlayerNative.IHVideoPlayerNativeOnApplicationFocus(hasFocus);
            Debug.Log($"OnApplicationFocus hasFocus = {hasFocus}");
        }

        private void OnApplicationPause(bool pauseStatus) {
            mApplicationRunning = !pauseStatus;
            IHVideoPlayerNative.IHVideoPlayerNativeOnApplicationPause(pauseStatus);
            Debug.Log($"OnApplicationPause running = {!pauseStatus}");
        }

        public event OnPlaybackStateChangedDelegate playbackStateChanged;
        public event OnLoadStateChangedDelegate loadStateChanged;
        public event OnPlaybackDidFinishDelegate playbackDidFinish;
        public event OnMovieSizeAvailableDelegate movieSizeAvailable;
        public event OnMovieDownloadSpeedChangedDelegate movieDownloadSpeedChanged;
        public event OnFirstFrameDecodedDelegate firstFrameDecoded;
        public event OnFirstFrameRenderedDelegate firstFrameRendered;

        // Methods
        public void OnRenderObject() {
            if (_needsUpdateTexture) {
                _rawImage.texture = _sharedTexture;
                _needsUpdateTexture = false;
            }
        }

        public void Init(string url0, VideoDecodeType decodeType){
            Debug.Log($"C# Init url: {url0}, decode type = {decodeType}");
            url = url0;
            // The native player is created here, and its id routes all later calls and callbacks.
            // Calling Init again first destroys the earlier player, as on destroy.
            OnDestroy();
            // The decode type is passed to the native side as its integer value.
            _nativePlayerId = IHVideoPlayerNative.IHVideoPlayerNativeCreateVideoPlayer(url, (int)decodeType);
            _native.addCallback(_nativePlayerId, this);
            Debug.Log($"C# Init nativePlayerId: {_nativePlayerId}");
        }


        /// <summary>
        /// Also called from Init to release any earlier player; it returns early when no player has
        /// been created.
        /// </summary>
        private void OnDestroy(){
            if(string.IsNullOrEmpty(_nativePlayerId)){
                return;
            }
            _native = IHVideoPlayerNative.SharedInstance();
            _native.removeCallback(_nativePlayerId);
            IHVideoPlayerNative.IHVideoPlayerNativeDestroyVideoPlayer(_nativePlayerId);
            // Destroys only the Unity wrapper made in OnSharedTextureChanged.
            Destroy(_sharedTexture);
            Debug.Log($"C# OnDestroy");
        }


    
        public void Prepare() {
            IHVideoPlayerNative.IHVideoPlayerNativePrepare(_nativePlayerId);
        }
    
        public void Play() {
            IHVideoPlayerNative.IHVideoPlayerNativePlay(_nativePlayerId);
        }
    
        public void Pause() {
            IHVideoPlayerNative.IHVideoPlayerNativePause(_nativePlayerId);
        }
    
        public void Stop() {
            IHVideoPlayerNative.IHVideoPlayerNativeStop(_nativePlayerId);
        }

        public void SeekToTime(float time) {
            IHVideoPlayerNative.IHVideoPlayerNativeSeekToTime(_nativePlayerId, time);
        }

        public void OnSharedTextureChanged(string playerId, int w,  int h, System.IntPtr textureId){
            Debug.Log($"Texture2D.CreateExternalTexture w: {w}, h: {h}, textureId: {textureId}");
            // Wraps the native texture handle without copying pixels. A new external texture is
            // made each time the native side reports a new size or handle, and the one before is
            // destroyed. The RawImage only receives it later, in OnRenderObject.
            Destroy(_sharedTexture);
            _sharedTexture = Texture2D.CreateExternalTexture(w, h, TextureFormat.RGBA32, false, true, textureId);
            _needsUpdateTexture = true;
            width   = (uint)w;
            height  = (uint)h;
            // Runs the layout again, because the aspect ratio may have changed along with the
            // texture size.
            UpdateVideoSize();
        }

        /// <summary>
        /// Re-flags the texture for assignment and resets Unity's cached GL render state, since the
        /// native side has just drawn into the shared texture outside Unity.
        /// </summary>
        public void OnSharedTextureContentNeedsUpdate(string playerId){
            _needsUpdateTexture = true;
            GL.InvalidateState();
        }

        public void OnPlaybackStateChanged(string playerId, int state){
            playbackStateChanged?.Invoke((VideoPlaybackState)state);
        }

        public void OnLoadStateChanged(string playerId, int state){
            // Listeners receive both the raw load flags and the stalled bit taken out of them.
            loadStateChanged?.Invoke((VideoLoadState)state, (state & (int)VideoLoadState.Stalled) != 0);
        }

        public void OnPlaybackDidFinish(string playerId, int reason){
            playbackDidFinish?.Invoke((VideoPlaybackFinishReason)reason);
        }

        public void OnMovieSizeAvailable(string playerId){
            // Passes the current Duration to listeners, not a width or height.
            movieSizeAvailable?.Invoke(Duration);
        }

        public void OnMovieDownloadSpeedChanged(string playerId, long speed){
            movieDownloadSpeedChanged?.Invoke(speed);
        }

        public void OnFirstFrameDecoded(string playerId){
            firstFrameDecoded?.Invoke();
        }

        public void OnFirstFrameRendered(string playerId){
            // Sets the tint to white once a frame is on screen, so the texture is shown without
            // any colour tint.
            _rawImage.color = Color.white;
            firstFrameRendered?.Invoke();
        }

        private void UpdateVideoSize(){
            // Stretch leaves the size to the RectTransform's anchors, so no size or position is
            // changed.
            if(aspectRatio == VideoAspectRatio.Stretch){
                return;
            }
            var superRectT = transform.parent as RectTransform;
            if (superRectT == null) {
                return;
            }
            var superW = superRectT.rect.width;
            var superH = superRectT.rect.height;

            // Skips the layout until both the video size and the parent size are known, which also
            // keeps the aspect divisions below from dividing by zero.
            if(width == 0 || height == 0 || superW == 0 || superH == 0){
                return;
            }
        
            // Example: a 1920x1080 video gives about 1.778; an 800x600 parent gives about 1.333,
            // so the video is the wider of the two.
            var videoAspect = (float)width / height;
            var superAspect = superW / superH;

            var t = transform as RectTransform;
            switch(aspectRatio){
                case VideoAspectRatio.NoScaling: // 画面中心和parent的中心对齐，显示最完整
                    t.sizeDelta = new Vector2(width, height);
                    break;
                case VideoAspectRatio.FitVertically:
                    UpdateVideoSizeByFitVertically(superW, superH, videoAspect, t);
                    break;
                case VideoAspectRatio.FitHorizontally:
                    UpdateVideoSizeByFitHorizontally(superW, superH, videoAspect, t);
                    break;
                case VideoAspectRatio.FitInside:
                    // With the example above, FitInside fits the width and gives 800x450,
                    // letterboxed inside the parent.
                    if(videoAspect > superAspect){
                        UpdateVideoSizeByFitHorizontally(superW, superH, videoAspect, t);
                    } else {
                        UpdateVideoSizeByFitVertically(superW, superH, videoAspect, t);
                    }
                    break;
                case VideoAspectRatio.FitOutside:
                    // With the same example, FitOutside fits the height and gives about 1067x600,
                    // so the parent is covered and the sides overflow.
                    if(videoAspect > superAspect){
                        UpdateVideoSizeByFitVertically(superW, superH, videoAspect, t);
                    } else {
                        UpdateVideoSizeByFitHorizontally(superW, superH, videoAspect, t);
                    }
                    break;
                default:
                    return;
            }
            t.localPosition = new Vector3(0, 0, 0); // 不管父容器为什么值都拉到中点，保证视频居中
        }

        private void UpdateVideoSizeByFitHorizontally(float parentW, float parentH, float videoAspect, RectTransform t){
            // Width is pinned to the parent's width and height comes from the video aspect; for
            // 800 wide at 1.778 the height is 450.
            t.sizeDelta = new Vector2(parentW, parentW / videoAspect);
            Debug.Log($"rawImage 定宽适配 w: {t.sizeDelta.x}, h: {t.sizeDelta.y}");
        }

        private void UpdateVideoSizeByFitVertically(float parentW, float parentH, float videoAspect, RectTransform t){
            // Height is pinned to the parent's height and width comes from the video aspect; for
            // 600 high at 1.778 the width is about 1067.
            t.sizeDelta = new Vector2(parentH * videoAspect, parentH);
            Debug.Log($"rawImage 定高适配 w: {t.sizeDelta.x}, h: {t.sizeDelta.y}");
        }

    }
}
