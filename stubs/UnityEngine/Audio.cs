// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): clips, sources that record what they played, mixers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] int m_Frequency = 44100, m_Channels = 1;
        AudioClip() { }
        // Host-side: a silent clip of that length.
        public AudioClip(string name, float length) { this.name = name; m_Length = length; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Channels = channels, m_Frequency = frequency, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
        public float length => m_Length;
        public int frequency => m_Frequency;
        public int channels => m_Channels;
        public int samples => (int)(m_Length * m_Frequency);
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public float volume = 1, pitch = 1, spatialBlend, panStereo;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause;
        public AudioMixerGroup outputAudioMixerGroup;
        float m_StartedAt = float.NegativeInfinity;
        bool m_Playing, m_Paused, m_PlayedOnAwake;
        readonly List<AudioClip> m_Played = new List<AudioClip>();

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        // Stand-in record: every clip started on this source (Play and PlayOneShot), in order.
        public IReadOnlyList<AudioClip> played => m_Played;
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null || !isActiveAndEnabled) return false;
                if (loop || m_Clip.length <= 0) return true;
                return Time.unscaledTime - m_StartedAt < m_Clip.length / System.Math.Max(System.Math.Abs(pitch), 1e-3f);
            }
        }
        public float time
        {
            get => m_Playing && m_Clip != null ? (loop && m_Clip.length > 0 ? (Time.unscaledTime - m_StartedAt) % m_Clip.length : System.Math.Min(Time.unscaledTime - m_StartedAt, m_Clip.length)) : 0;
            set => m_StartedAt = Time.unscaledTime - value;
        }

        public void Play()
        {
            if (m_Clip == null) return;
            m_Playing = true; m_Paused = false; m_StartedAt = Time.unscaledTime;
            m_Played.Add(m_Clip);
        }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_Played.Add(clip); }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() => m_Paused = true;
        public void UnPause() => m_Paused = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && !m_PlayedOnAwake && m_Clip != null) { m_PlayedOnAwake = true; Play(); }
        }
        internal override void OnEngineDisable() => m_Playing = false;
    }

}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        internal readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
        AudioMixerSnapshot m_Current;
        public AudioMixer(string name) { this.name = name; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        public bool ClearFloat(string name) => m_Params.Remove(name);
        public AudioMixerSnapshot FindSnapshot(string name) => m_Snapshots.FirstOrDefault(s => s.name == name);
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new AudioMixerGroup[0];
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots.Length > 0) snapshots[weights.Length > 0 ? System.Array.IndexOf(weights, weights.Max()) : 0].TransitionTo(timeToReach);
        }
        // Stand-in record: the snapshot last transitioned to (null until one is).
        public AudioMixerSnapshot currentSnapshot => m_Current;
        internal void SetCurrent(AudioMixerSnapshot s) => m_Current = s;
    }

    public class AudioMixerSnapshot : Object
    {
        readonly AudioMixer m_Mixer;
        public AudioMixerSnapshot(AudioMixer mixer, string name) { m_Mixer = mixer; this.name = name; mixer?.m_Snapshots.Add(this); }
        public AudioMixer audioMixer => m_Mixer;
        public void TransitionTo(float timeToReach) => m_Mixer?.SetCurrent(this);
    }

    public class AudioMixerGroup : Object
    {
        readonly AudioMixer m_Mixer;
        public AudioMixerGroup(AudioMixer mixer, string name) { m_Mixer = mixer; this.name = name; }
        public AudioMixer audioMixer => m_Mixer;
    }
}
