using System;

namespace ralviTor.Player
{
    /// <summary>
    /// How the native player decodes: in hardware or in software.
    /// </summary>
    public enum VideoDecodeType
    {
        Hard = 0,
        Soft = 1,
    }

    /// <summary>
    /// How the video's picture is fitted into its parent RectTransform.
    /// </summary>
    public enum VideoAspectRatio
    {
        NoScaling = 0,
        FitVertically = 1,
        FitHorizontally = 2,
        FitInside = 3,
        FitOutside = 4,
        Stretch = 5,
    }

    public enum VideoPlaybackState
    {
        Stopped = 0,
        Playing = 1,
        Paused = 2,
        Interrupted = 3,
        SeekingForward = 4,
        SeekingBackward = 5,
    }

    /// <summary>
    /// A bit set: Stalled may come together with Playable or PlaythroughOK.
    /// </summary>
    [Flags]
    public enum VideoLoadState
    {
        Unknown = 0,
        Playable = 1 << 0,
        PlaythroughOK = 1 << 1,
        Stalled = 1 << 2,
    }

    public enum VideoPlaybackFinishReason
    {
        Ended = 0,
        Error = 1,
        UserExited = 2,
    }

    /// <summary>
    /// The listener that IHVideoPlayerNative routes a player's native events to, by player id.
    /// </summary>
    public interface IHVideoPlayerNativeCallback
    {
        void OnSharedTextureChanged(string playerId, int w, int h, IntPtr textureId);
        void OnSharedTextureContentNeedsUpdate(string playerId);
        void OnPlaybackStateChanged(string playerId, int state);
        void OnLoadStateChanged(string playerId, int state);
        void OnPlaybackDidFinish(string playerId, int reason);
        void OnMovieSizeAvailable(string playerId);
        void OnMovieDownloadSpeedChanged(string playerId, long speed);
        void OnFirstFrameDecoded(string playerId);
        void OnFirstFrameRendered(string playerId);
    }
}
