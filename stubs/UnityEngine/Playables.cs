// Stand-in for Unity's engine: playables and timeline (UnityEngine.Playables, UnityEngine.Timeline) as plain holders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public struct PlayableBinding
    {
        public Object sourceObject { get; set; }
    }

    public class PlayableAsset : Object
    {
        public virtual IEnumerable<PlayableBinding> outputs => Array.Empty<PlayableBinding>();
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        /// <summary>
        /// Stop, Evaluate and RebindPlayableGraphOutputs do nothing in this stub. In Unity they
        /// stop the director, evaluate its graph at the current time and rebind the graph's
        /// outputs.
        /// </summary>
        public void Stop() { }
        public void Evaluate() { }
        public void RebindPlayableGraphOutputs() { }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public override IEnumerable<PlayableBinding> outputs => tracks.Select(t => new PlayableBinding { sourceObject = t });

        public TrackAsset CreateTrack(Type type, TrackAsset parent, string name)
        {
            var track = (TrackAsset)Activator.CreateInstance(type);
            track.name = name;
            tracks.Add(track);
            return track;
        }
    }

    public class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() => clips;
    }

    public class AudioTrack : TrackAsset
    {
        public TimelineClip CreateClip(AudioClip clip)
        {
            var c = new TimelineClip { asset = new AudioPlayableAsset { clip = clip }, displayName = clip != null ? clip.name : "" };
            clips.Add(c);
            return c;
        }
    }

    public class TimelineClip
    {
        public Object asset { get; set; }
        public string displayName { get; set; }
    }

    public class AudioPlayableAsset : PlayableAsset
    {
        public AudioClip clip { get; set; }
    }
}
