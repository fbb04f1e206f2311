// Stand-in for Unity's engine: audio clips and sources (plain holders; playback time does not move yet).
namespace UnityEngine
{
    public enum AudioType { UNKNOWN, MPEG, WAV }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        bool paused;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play() { time = 0; paused = false; isPlaying = clip != null; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { paused = false; isPlaying = true; } }
        public void Stop() { isPlaying = paused = false; time = 0; }
    }
}
