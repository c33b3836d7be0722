// Stand-in for Unity's ParticleSystem (Shuriken, UnityEngine): play/stop/pause state and the system's clock;
// a non-looping system stops by itself after its duration; no particle is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float m_duration = 5f;
        bool m_loop = true;
        bool m_playOnAwake = true;
        float m_time;
        float m_playbackSpeed = 1f;
        bool m_playing;
        bool m_paused;
        int m_playCount;
        int m_lastUpdateFrame = int.MinValue;
        bool m_commandSinceUpdate;

        public float duration
        {
            get { return m_duration; }
        }

        // Host API (not Unity): the length of one cycle, as the particle asset sets it.
        public void SetDuration(float seconds)
        {
            m_duration = Mathf.Max(0f, seconds);
        }

        public bool isPlaying { get { return m_playing && !m_paused; } }

        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            if (!withChildren)
                return new ParticleSystem[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
                p.PlaySelf();
        }

        void PlaySelf()
        {
            m_commandSinceUpdate = true;
            if (m_paused)
            {
                m_paused = false;
                m_playing = true;
                return;
            }
            if (!m_playing)
            {
                m_time = 0f;
                m_playCount++;
            }
            m_playing = true;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.m_commandSinceUpdate = true;
                p.m_playing = false;
                p.m_paused = false;
                p.m_time = 0f;
            }
        }

        // Each frame while on an active object: starts when newly active and playOnAwake (unless a script played
        // or stopped it first), then the clock runs; a non-looping system stops after its duration.
        protected internal override void EngineUpdate()
        {
            int frame = Time.frameCount;
            bool newlyActive = m_lastUpdateFrame == int.MinValue || frame - m_lastUpdateFrame > 1;
            m_lastUpdateFrame = frame;
            if (newlyActive && !m_commandSinceUpdate && m_playOnAwake && !m_playing && !m_paused)
                PlaySelf();
            m_commandSinceUpdate = false;
            if (!m_playing || m_paused)
                return;
            m_time += Time.deltaTime * m_playbackSpeed;
            if (!m_loop && m_time >= m_duration)
            {
                m_playing = false;
                m_time = 0f;
            }
        }

        protected internal override void OnCloned()
        {
            m_lastUpdateFrame = int.MinValue;
            m_commandSinceUpdate = false;
        }
    }
}
