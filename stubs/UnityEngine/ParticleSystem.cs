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
        float m_startDelay;
        float m_startLifetime = 5f;
        float m_startSpeed = 5f;
        float m_startSize = 1f;
        float m_startRotation;
        Color m_startColor = new Color(1f, 1f, 1f, 1f);
        float m_emissionRate = 10f;
        bool m_enableEmission = true;
        int m_maxParticles = 1000;
        bool m_playing;
        bool m_paused;
        int m_playCount;
        int m_lastUpdateFrame = int.MinValue;
        bool m_commandSinceUpdate;

        public float duration
        {
            get { return m_duration; }
        }

        // Host API (not Unity, where duration is set in the inspector): the length of one cycle in seconds.
        public void SetDuration(float seconds)
        {
            m_duration = Mathf.Max(0f, seconds);
        }

        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool playOnAwake { get { return m_playOnAwake; } set { m_playOnAwake = value; } }
        public float time { get { return m_time; } set { m_time = value; } }
        public float playbackSpeed { get { return m_playbackSpeed; } set { m_playbackSpeed = value; } }
        public float startDelay { get { return m_startDelay; } set { m_startDelay = value; } }
        public float startLifetime { get { return m_startLifetime; } set { m_startLifetime = value; } }
        public float startSpeed { get { return m_startSpeed; } set { m_startSpeed = value; } }
        public float startSize { get { return m_startSize; } set { m_startSize = value; } }
        public float startRotation { get { return m_startRotation; } set { m_startRotation = value; } }
        public Color startColor { get { return m_startColor; } set { m_startColor = value; } }
        public float emissionRate { get { return m_emissionRate; } set { m_emissionRate = value; } }
        public bool enableEmission { get { return m_enableEmission; } set { m_enableEmission = value; } }
        public int maxParticles { get { return m_maxParticles; } set { m_maxParticles = value; } }

        public bool isPlaying { get { return m_playing && !m_paused; } }
        public bool isPaused { get { return m_paused; } }
        public bool isStopped { get { return !m_playing && !m_paused; } }

        // Host-readable (not Unity): how many times the system was started.
        public int playCount { get { return m_playCount; } }

        // Particles alive, estimated from the emission rate and lifetime (none are simulated).
        public int particleCount
        {
            get
            {
                if (!m_playing || !m_enableEmission)
                    return 0;
                float emitting = Mathf.Min(Mathf.Max(0f, m_time - m_startDelay), m_startLifetime);
                return Mathf.Min(m_maxParticles, (int)(emitting * m_emissionRate));
            }
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (p.m_playing || p.m_paused)
                    return true;
            }
            return false;
        }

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

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.m_commandSinceUpdate = true;
                if (p.m_playing)
                {
                    p.m_playing = false;
                    p.m_paused = true;
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
        }

        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (restart)
                    p.m_time = 0f;
                p.m_paused = true;
                p.m_playing = false;
                p.m_time += t;
            }
        }

        public void Emit(int count)
        {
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
            if (!m_loop && m_time >= m_startDelay + m_duration)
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
