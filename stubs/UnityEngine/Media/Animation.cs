// Stand-in for Unity's legacy animation (Animation, AnimationState, AnimationClip), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationBlendMode { Blend, Additive }

    /// A clip asset; length in seconds (set by whoever makes the clip, as the imported file would).
    public class AnimationClip : Object
    {
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
    }

    /// One clip's playback on an Animation. While enabled its time advances with game time at speed
    /// (it is not wrapped: callers clamp it, as the game does).
    public class AnimationState
    {
        readonly AnimationClip m_Clip;
        float m_Time, m_Speed = 1f, m_Stamp;
        bool m_Enabled;

        internal AnimationState(string name, AnimationClip clip) { m_Name = name; m_Clip = clip; }
        readonly string m_Name;
        internal string name { get { return m_Name; } }
        internal AnimationClip clip { get { return m_Clip; } }
        internal float weight;

        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
        public float time
        {
            get { return m_Enabled ? m_Time + (Now - m_Stamp) * m_Speed : m_Time; }
            set { m_Time = value; m_Stamp = Now; }
        }
        public float speed { get { return m_Speed; } set { m_Time = time; m_Stamp = Now; m_Speed = value; } }

        // Frame time (scaled), so a state's time never steps back inside FixedUpdate.
        static float Now { get { return (float)Time.s_Time; } }

        internal bool enabled
        {
            get { return m_Enabled; }
            set { m_Time = time; m_Stamp = Now; m_Enabled = value; }
        }

        /// Enabled and not run past either end of a clip of known length.
        internal bool playing
        {
            get
            {
                if (!m_Enabled) return false;
                float t = time;
                if (length > 0f && m_Speed > 0f && t >= length) return false;
                if (m_Speed < 0f && t <= 0f) return false;
                return true;
            }
        }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip m_Clip;

        /// The default clip; it is also added to the clips this component can play.
        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }

        /// Adds clip under newName (replacing a clip of that name).
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(newName, clip));
        }

        /// The state of the clip added under name, or null.
        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public bool isPlaying
        {
            get { foreach (var s in states) if (s.playing) return true; return false; }
        }

        /// Plays the default clip alone: other clips stop; a clip that is not playing starts from 0.
        public bool Play()
        {
            if (m_Clip == null || !enabled || !gameObject.activeInHierarchy) return false;
            var state = this[m_Clip.name];
            if (state == null) { AddClip(m_Clip, m_Clip.name); state = this[m_Clip.name]; }
            foreach (var s in states) if (s != state) { s.enabled = false; s.time = 0f; }
            if (!state.playing) state.time = 0f;
            state.enabled = true;
            state.weight = 1f;
            return true;
        }

        /// Stops every clip and rewinds it.
        public void Stop()
        {
            foreach (var s in states) { s.enabled = false; s.time = 0f; }
        }

        /// Plays the named clip alongside the others, blending towards targetWeight.
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            var s = this[animation];
            if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
            s.enabled = true;
            s.weight = targetWeight;
        }
    }
}
