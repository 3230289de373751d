// Stand-in for Unity's audio classes (AudioSource, AudioClip, AudioListener, AudioMixer, AudioMixerGroup), written for this project.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    /// A sound asset; length in seconds (set by whoever makes the clip, as the imported file would).
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
    }

    public class AudioListener : Behaviour
    {
        static AudioListener() { Engine.Resetting += () => { pause = false; volume = 1f; }; }
        public static bool pause { get; set; }
        static float s_Volume = 1f;
        public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
    }

    /// Playback is kept as state: Play starts the clip at the current game time, and a non-looping
    /// clip stops playing once its length (at the source's pitch) has passed in unscaled frame time. Without a clip nothing plays.
    public class AudioSource : Behaviour
    {
        float m_Volume = 1f, m_Pitch = 1f, m_SpatialBlend, m_DopplerLevel = 1f;
        int m_Priority = 128;
        bool m_Playing;
        double m_StartTime;   // frame time unscaled: sound plays on whatever Time.timeScale is

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }
        public int priority { get { return m_Priority; } set { m_Priority = Mathf.Clamp(value, 0, 256); } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
        public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = Mathf.Clamp(value, 0f, 5f); } }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; } = AudioVelocityUpdateMode.Auto;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// Every clip given to PlayOneShot, in order (for the host and tests to read).
        public readonly List<AudioClip> oneShotsPlayed = new List<AudioClip>();

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                if (loop || m_Pitch == 0f) return true;
                return Time.s_Unscaled - m_StartTime < clip.length / Mathf.Abs(m_Pitch);
            }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            m_Playing = true;
            m_StartTime = Time.s_Unscaled;
        }

        public void Stop() { m_Playing = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && enabled && gameObject.activeInHierarchy) oneShotsPlayed.Add(clip);
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { m_Playing = false; }
    }
}

namespace UnityEngine.Audio
{
    /// A mixer's exposed parameters: SetFloat stores a value, GetFloat reads it back.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer) { audioMixer = mixer; }
        public AudioMixer audioMixer { get; }
    }
}
