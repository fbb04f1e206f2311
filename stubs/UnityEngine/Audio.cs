// Stand-in for Unity's engine: audio clips (length read from the file: WAV header directly, MP3 through
// NLayer) and the AudioSource device (its time moves with frame time; nothing is heard).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { MPEG, WAV }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Stand-in addition: a clip made from a downloaded file's bytes, with the file's own
        /// length; null when the bytes are not a readable file of that type.</summary>
        public static AudioClip FromBytes(string name, byte[] data, AudioType type)
        {
            if (data == null || data.Length == 0) return null;
            double seconds = type == AudioType.WAV ? WavSeconds(data) : Mp3Seconds(data);
            if (!(seconds > 0)) return null;
            return new AudioClip { objectName = name ?? "", length = (float)seconds };
        }

        /// <summary>RIFF/WAVE: the "fmt " chunk gives the block size and rate, the "data" chunk the bytes.</summary>
        static double WavSeconds(byte[] d)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return 0;
            int rate = 0, blockAlign = 0;
            for (int pos = 12; pos + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                long size = BitConverter.ToUInt32(d, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && body + 16 <= d.Length)
                {
                    rate = BitConverter.ToInt32(d, body + 4);
                    blockAlign = BitConverter.ToUInt16(d, body + 12);
                }
                else if (id == "data")
                {
                    if (rate <= 0 || blockAlign <= 0) return 0;
                    long bytes = Math.Min(size, d.Length - body);
                    return (double)(bytes / blockAlign) / rate;
                }
                pos = (int)Math.Min(d.Length, body + size + (size & 1));
            }
            return 0;
        }

        static double Mp3Seconds(byte[] d)
        {
            try
            {
                using var mp3 = new NLayer.MpegFile(new MemoryStream(d));
                return mp3.Duration.TotalSeconds;
            }
            catch (Exception) { return 0; }
        }
    }

    /// <summary>A device: while playing, time moves by each frame's deltaTime; at the clip's length it
    /// stops (time back to 0), or wraps when looping.</summary>
    public class AudioSource : Behaviour
    {
        bool paused;
        float volumeLevel = 1;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get => volumeLevel; set => volumeLevel = Math.Clamp(value, 0f, 1f); }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play() { time = 0; paused = false; Run(clip != null); }
        public void Pause() { if (isPlaying) { Run(false); paused = true; } }
        public void UnPause() { if (paused) { paused = false; Run(true); } }
        public void Stop() { Run(false); paused = false; time = 0; }

        void Run(bool playing)
        {
            isPlaying = playing;
            EngineLoop.onFrame -= Tick;
            if (playing) EngineLoop.onFrame += Tick;
        }

        void Tick(float deltaTime)
        {
            if (destroyed || clip == null) { Run(false); return; }
            time += deltaTime;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else Stop();
        }
    }
}
