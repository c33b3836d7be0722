// Stand-in for Unity's audio (UnityEngine): clips with a length, sources with clip, volume and play state whose
// clock runs each frame (a clip that does not loop runs out); nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_length;
        int m_frequency = 44100;
        int m_channels = 2;

        public AudioClip()
        {
            name = "";
        }

        // Host API (not Unity's signature): a clip of the given length in seconds.
        public static AudioClip Create(string name, float length)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_length = Mathf.Max(0f, length);
            return c;
        }

        // Unity's signature: lengthSamples samples per channel at frequency.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_channels = channels;
            c.m_frequency = frequency;
            c.m_length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, false, stream);
        }

        public float length { get { return m_length; } }
        public int frequency { get { return m_frequency; } }
        public int channels { get { return m_channels; } }
        public int samples { get { return (int)(m_length * m_frequency); } }
        public bool isReadyToPlay { get { return true; } }
    }

    public class AudioListener : Behaviour
    {
        static float s_volume = 1f;

        public static float volume { get { return s_volume; } set { s_volume = value; } }
        public static bool pause { get; set; }

        internal static void Reset()
        {
            s_volume = 1f;
            pause = false;
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_clip;
        float m_volume = 1f;
        float m_pitch = 1f;
        bool m_loop;
        bool m_mute;
        bool m_playOnAwake = true;
        int m_priority = 128;
        float m_minDistance = 1f;
        float m_maxDistance = 500f;
        float m_panLevel = 1f;
        float m_time;
        bool m_playing;
        bool m_paused;
        float m_delay;
        int m_lastUpdateFrame = int.MinValue;
        bool m_commandSinceUpdate;
        List<KeyValuePair<AudioClip, float>> m_oneShots = new List<KeyValuePair<AudioClip, float>>();
        List<string> m_oneShotLog = new List<string>();

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_pitch; } set { m_pitch = value; } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool mute { get { return m_mute; } set { m_mute = value; } }
        public bool playOnAwake { get { return m_playOnAwake; } set { m_playOnAwake = value; } }
        public int priority { get { return m_priority; } set { m_priority = value; } }
        public float minDistance { get { return m_minDistance; } set { m_minDistance = value; } }
        public float maxDistance { get { return m_maxDistance; } set { m_maxDistance = value; } }
        public float panLevel { get { return m_panLevel; } set { m_panLevel = value; } }

        public float time
        {
            get { return m_time; }
            set { m_time = m_clip != null ? Mathf.Clamp(value, 0f, m_clip.length) : 0f; }
        }

        public bool isPlaying { get { return m_playing && !m_paused; } }

        // Host-readable (not Unity): names of the clips given to PlayOneShot, oldest first.
        public List<string> oneShotsPlayed { get { return new List<string>(m_oneShotLog); } }

        public void Play()
        {
            m_commandSinceUpdate = true;
            m_delay = 0f;
            if (m_clip == null)
                return;
            m_time = 0f;
            m_playing = true;
            m_paused = false;
        }

        public void Play(ulong delay)
        {
            PlayDelayed(m_clip != null && m_clip.frequency > 0 ? (float)delay / m_clip.frequency : 0f);
        }

        public void PlayDelayed(float delay)
        {
            Play();
            m_delay = Mathf.Max(0f, delay);
        }

        public void Stop()
        {
            m_commandSinceUpdate = true;
            m_playing = false;
            m_paused = false;
            m_time = 0f;
            m_oneShots.Clear();
        }

        public void Pause()
        {
            m_commandSinceUpdate = true;
            if (m_playing)
                m_paused = true;
        }

        public void UnPause()
        {
            m_paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
                return;
            m_oneShots.Add(new KeyValuePair<AudioClip, float>(clip, clip.length));
            m_oneShotLog.Add(clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        // As Unity: a temporary "One shot audio" object plays the clip and is destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null)
                return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.volume = volume;
            s.Play();
            Object.Destroy(go, clip.length);
        }

        protected internal override void EngineUpdate()
        {
            int frame = Time.frameCount;
            bool newlyEnabled = m_lastUpdateFrame == int.MinValue || frame - m_lastUpdateFrame > 1;
            m_lastUpdateFrame = frame;
            if (newlyEnabled && !m_commandSinceUpdate && m_playOnAwake && m_clip != null && !m_playing)
                Play();
            m_commandSinceUpdate = false;

            float dt = Time.deltaTime;
            for (int i = m_oneShots.Count - 1; i >= 0; i--)
            {
                float left = m_oneShots[i].Value - dt * Mathf.Abs(m_pitch);
                if (left <= 0f)
                    m_oneShots.RemoveAt(i);
                else
                    m_oneShots[i] = new KeyValuePair<AudioClip, float>(m_oneShots[i].Key, left);
            }

            if (!m_playing || m_paused || m_clip == null)
                return;
            float step = dt * Mathf.Abs(m_pitch);
            if (m_delay > 0f)
            {
                float used = Mathf.Min(m_delay, step);
                m_delay -= used;
                step -= used;
            }
            m_time += step;
            float len = m_clip.length;
            if (m_time >= len)
            {
                if (m_loop && len > 0f)
                    m_time = m_time % len;
                else
                {
                    m_playing = false;
                    m_time = 0f;
                }
            }
        }

        protected internal override void OnCloned()
        {
            m_oneShots = new List<KeyValuePair<AudioClip, float>>(m_oneShots);
            m_oneShotLog = new List<string>(m_oneShotLog);
            m_lastUpdateFrame = int.MinValue;
            m_commandSinceUpdate = false;
        }
    }
}
