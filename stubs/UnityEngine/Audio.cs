// Stand-in for Unity's audio (UnityEngine): clips with a length, sources with clip, volume and play state whose
// clock runs each frame (a clip that does not loop runs out); nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_length;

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

        public float length { get { return m_length; } }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }

        internal static void Reset()
        {
            pause = false;
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_clip;
        float m_volume = 1f;
        float m_pitch = 1f;
        bool m_loop;
        bool m_playOnAwake = true;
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
        public bool loop { get { return m_loop; } set { m_loop = value; } }

        public bool isPlaying { get { return m_playing && !m_paused; } }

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

        public void Stop()
        {
            m_commandSinceUpdate = true;
            m_playing = false;
            m_paused = false;
            m_time = 0f;
            m_oneShots.Clear();
        }

        protected internal override void EngineUpdate()
        {
            int frame = Time.frameCount;
            bool newlyEnabled = m_lastUpdateFrame == int.MinValue || frame - m_lastUpdateFrame > 1;
            m_lastUpdateFrame = frame;
            // Play On Awake starts the clip here, after LateUpdate, on the first update after a
            // gap, which happens when the source is new or re-enabled, and only if Play or Stop
            // was not called since the last update. Unity starts it as soon as the source is
            // enabled.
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
