// Stand-in for Unity's engine: the legacy Animation component and its states.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1;
        public bool enabled { get; set; }
    }

    /// <summary>Enumerates its states; a state plays while enabled. Nothing is animated.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public bool isPlaying => states.Exists(s => s.enabled);

        /// <summary>Stand-in addition: adds a state of that name (the clip itself is not modelled).</summary>
        public AnimationState AddState(string name)
        {
            var s = new AnimationState { name = name };
            states.Add(s);
            return s;
        }

        public bool Play(string name)
        {
            var s = states.Find(x => x.name == name);
            if (s == null) return false;
            foreach (var o in states) o.enabled = o == s;
            return true;
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }
}
