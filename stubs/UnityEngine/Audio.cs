// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): clips, sources that record what they played, mixers.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length;
        // Host-side: a silent clip of that length.
        public AudioClip(string name, float length) { this.name = name; m_Length = length; }
        public float length => m_Length;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public float volume = 1;
        public bool loop;
        float m_StartedAt = float.NegativeInfinity;
        bool m_Playing, m_PlayedOnAwake;
        readonly List<AudioClip> m_Played = new List<AudioClip>();

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        // Stand-in record: every clip started on this source (Play and PlayOneShot), in order.
        public IReadOnlyList<AudioClip> played => m_Played;
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Clip == null || !isActiveAndEnabled) return false;
                if (loop) return true;
                return Time.unscaledTime - m_StartedAt < m_Clip.length;
            }
        }

        public void Play()
        {
            if (m_Clip == null) return;
            m_Playing = true; m_StartedAt = Time.unscaledTime;
            m_Played.Add(m_Clip);
        }
        public void PlayOneShot(AudioClip clip) { if (clip != null) m_Played.Add(clip); }

        internal override void OnEngineEnable()
        {
            // Every source plays on awake.
            if (!m_PlayedOnAwake && m_Clip != null) { m_PlayedOnAwake = true; Play(); }
        }
        internal override void OnEngineDisable() => m_Playing = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        AudioMixerSnapshot m_Current;
        public AudioMixer(string name) { this.name = name; }
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        // Stand-in record: the snapshot last transitioned to (null until one is).
        public AudioMixerSnapshot currentSnapshot => m_Current;
        internal void SetCurrent(AudioMixerSnapshot s) => m_Current = s;
    }

    public class AudioMixerSnapshot : Object
    {
        readonly AudioMixer m_Mixer;
        public AudioMixerSnapshot(AudioMixer mixer, string name) { m_Mixer = mixer; this.name = name; }
        public void TransitionTo(float timeToReach) => m_Mixer?.SetCurrent(this);
    }
}
