// Stand-in for Unity's engine: sprite atlases requested on demand (UnityEngine.U2D).
using System;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }

    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;

        /// <summary>Stand-in addition: the engine's request for the atlas with this tag.</summary>
        public static void RequestAtlas(string tag, Action<SpriteAtlas> callback) => atlasRequested?.Invoke(tag, callback);

        internal static void ResetState() => atlasRequested = null;
    }
}
