using System;

namespace XLua
{
    /// <summary>
    /// The generated pushers that the enum wraps call. An enum value is pushed as the one userdata
    /// Lua holds for that value, so it compares equal to the class table's member.
    /// </summary>
    public partial class ObjectTranslator
    {
        public void PushDGTweeningAxisConstraint(IntPtr L, DG.Tweening.AxisConstraint val) { Push(L, val); }
        public void PushSQLite3ColType(IntPtr L, SQLite3.ColType val) { Push(L, val); }
        public void PushSQLite3ExtendedResult(IntPtr L, SQLite3.ExtendedResult val) { Push(L, val); }
        public void PushSQLite3Result(IntPtr L, SQLite3.Result val) { Push(L, val); }
        public void PushSQLite3SQLiteOpenFlags(IntPtr L, SQLite3.SQLiteOpenFlags val) { Push(L, val); }
        public void PushUnityEnginePlayablesPlayState(IntPtr L, UnityEngine.Playables.PlayState val) { Push(L, val); }
        public void PushralviTorPlayerVideoAspectRatio(IntPtr L, ralviTor.Player.VideoAspectRatio val) { Push(L, val); }
        public void PushralviTorPlayerVideoDecodeType(IntPtr L, ralviTor.Player.VideoDecodeType val) { Push(L, val); }
        public void PushralviTorPlayerVideoLoadState(IntPtr L, ralviTor.Player.VideoLoadState val) { Push(L, val); }
        public void PushralviTorPlayerVideoPlaybackFinishReason(IntPtr L, ralviTor.Player.VideoPlaybackFinishReason val) { Push(L, val); }
        public void PushralviTorPlayerVideoPlaybackState(IntPtr L, ralviTor.Player.VideoPlaybackState val) { Push(L, val); }
    }
}
