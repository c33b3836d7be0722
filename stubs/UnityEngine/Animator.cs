// Stand-in for Unity's Animator (UnityEngine, Mecanim): states that the host registers by name and length,
// parameters, state changes by Play/CrossFade or by host-registered transitions, state info and animation
// events (sent with SendMessage when a state's time passes them); no pose is computed.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal int m_nameHash;
        internal int m_fullPathHash;
        internal float m_normalizedTime;
        internal float m_length;
        internal bool m_loop;
        internal int m_tagHash;
        internal float m_speed;

        // Hash of the state's name (Animator.StringToHash(name)).
        public int nameHash { get { return m_nameHash; } }
        public float normalizedTime { get { return m_normalizedTime; } }
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Trigger = 9
    }

    public class Animator : Behaviour
    {
        internal const string BaseLayer = "Base Layer";

        class State
        {
            public string name;
            public float length;
            public bool loop;
            public float speed = 1f;
            public string tag = "";
            public AnimationClip clip;      // holds the events
        }

        class Transition
        {
            public string from;             // null: from any state
            public string to;
            public Func<Animator, bool> condition;   // null: when a non-looping "from" state has played to its end
        }

        class Parameter
        {
            public AnimatorControllerParameterType type;
            public float value;
        }

        List<State> m_states = new List<State>();
        List<Transition> m_transitions = new List<Transition>();
        Dictionary<string, Parameter> m_parameters = new Dictionary<string, Parameter>();
        State m_current;
        float m_time;                       // seconds into the current state (grows past its length)
        bool m_includeStart = true;
        float m_speed = 1f;
        HashSet<string> m_triggersRead;     // while a transition condition runs

        public float speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        // ---- host API (not Unity) ----

        // Adds a state of the given length in seconds (the first added is the default state), with events at
        // times within it. A state plays once unless loop.
        public void AddState(string name, float length, params AnimationEvent[] events)
        {
            AddState(name, length, false, events);
        }

        public void AddState(string name, float length, bool loop, params AnimationEvent[] events)
        {
            State s = new State();
            s.name = name;
            s.length = Mathf.Max(0f, length);
            s.loop = loop;
            s.clip = AnimationClip.Create(name, s.length, loop ? WrapMode.Loop : WrapMode.Once, events ?? new AnimationEvent[0]);
            m_states.RemoveAll(x => x.name == name);
            m_states.Add(s);
        }

        // A transition from a state (null: any state) to another, taken at the next update when condition holds
        // (triggers read by the condition are then reset); with no condition, when "from" has played to its end.
        public void AddTransition(string from, string to, Func<Animator, bool> condition = null)
        {
            m_transitions.Add(new Transition { from = from, to = to, condition = condition });
        }

        // The current state's name (null before there is a state).
        public string currentStateName
        {
            get
            {
                EnsureState();
                return m_current != null ? m_current.name : null;
            }
        }

        // ---- Unity API ----

        public static int StringToHash(string name)
        {
            // CRC-32 of the UTF-8 text, as a signed int.
            byte[] bytes = Encoding.UTF8.GetBytes(name ?? "");
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        State FindState(string name)
        {
            foreach (State s in m_states)
            {
                if (s.name == name || BaseLayer + "." + s.name == name)
                    return s;
            }
            return null;
        }

        State FindState(int hash)
        {
            foreach (State s in m_states)
            {
                if (StringToHash(s.name) == hash || StringToHash(BaseLayer + "." + s.name) == hash)
                    return s;
            }
            return null;
        }

        void EnsureState()
        {
            if (m_current == null && m_states.Count > 0)
                Enter(m_states[0], 0f);
        }

        void Enter(State s, float normalizedTime)
        {
            m_current = s;
            m_time = normalizedTime * s.length;
            m_includeStart = true;
        }

        bool CheckLayer(int layer)
        {
            if (layer == -1 || layer == 0)
                return true;
            Debug.LogWarning("Invalid Layer Index '" + layer + "'");
            return false;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!CheckLayer(layer))
                return;
            State s = FindState(stateName);
            if (s == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            GoTo(s, normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (!CheckLayer(layer))
                return;
            State s = FindState(stateNameHash);
            if (s == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            GoTo(s, normalizedTime);
        }

        // normalizedTime -Infinity: from the start if it is another state, carry on if it is the current one.
        void GoTo(State s, float normalizedTime)
        {
            EnsureState();
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_current == s)
                    return;
                normalizedTime = 0f;
            }
            Enter(s, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (layerIndex != 0 || m_current == null)
                return info;
            return Info(m_current, m_time);
        }

        AnimatorStateInfo Info(State s, float time)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_name = s.name;
            info.m_nameHash = StringToHash(s.name);
            info.m_fullPathHash = StringToHash(BaseLayer + "." + s.name);
            info.m_length = s.length;
            info.m_normalizedTime = s.length > 0f ? time / s.length : 0f;
            info.m_loop = s.loop;
            info.m_tagHash = StringToHash(s.tag);
            info.m_speed = s.speed;
            return info;
        }

        // ---- parameters ----

        Parameter GetParam(string name, AnimatorControllerParameterType type, bool create)
        {
            Parameter p;
            if (!m_parameters.TryGetValue(name, out p))
            {
                if (!create)
                    return null;
                p = new Parameter { type = type };
                m_parameters[name] = p;
            }
            return p;
        }

        /// <summary>
        /// SetFloat and SetInteger create a parameter that does not exist yet, and if it already
        /// exists they overwrite its value without checking its type. Unity instead warns that the
        /// parameter does not exist and changes nothing.
        /// </summary>
        public void SetFloat(string name, float value) { GetParam(name, AnimatorControllerParameterType.Float, true).value = value; }
        public void SetInteger(string name, int value) { GetParam(name, AnimatorControllerParameterType.Int, true).value = value; }

        public void ResetTrigger(string name)
        {
            Parameter p = GetParam(name, AnimatorControllerParameterType.Trigger, false);
            if (p != null)
                p.value = 0f;
        }

        public int GetInteger(string name) { Parameter p = GetParam(name, AnimatorControllerParameterType.Int, false); return p != null ? (int)p.value : 0; }

        // ---- update ----

        // Advances the current state by deltaTime (times speed), firing its events, then takes a transition.
        public void Update(float deltaTime)
        {
            EnsureState();
            if (m_current == null)
                return;
            State s = m_current;
            float prev = m_time;
            float cur = prev + deltaTime * m_speed * s.speed;
            bool includeStart = m_includeStart;
            m_includeStart = false;
            m_time = cur;
            if (s.loop)
                AnimationEvents.FireRepeating(gameObject, s.clip, null, prev, cur, s.length, false, includeStart, this);
            else
            {
                float a = Mathf.Clamp(prev, 0f, s.length), b = Mathf.Clamp(cur, 0f, s.length);
                if (a != b || includeStart)
                    AnimationEvents.FireSpan(gameObject, s.clip, null, a, b, includeStart, this);
            }
            if (m_current == s)
                TakeTransition();
        }

        void TakeTransition()
        {
            foreach (Transition t in m_transitions)
            {
                if (t.from != null && t.from != m_current.name)
                    continue;
                if (t.from == null && t.to == m_current.name)
                    continue;
                State to = FindState(t.to);
                if (to == null)
                    continue;
                HashSet<string> read = new HashSet<string>();
                bool go;
                if (t.condition == null)
                    go = !m_current.loop && m_time >= m_current.length;
                else
                {
                    m_triggersRead = read;
                    try
                    {
                        go = t.condition(this);
                    }
                    finally
                    {
                        m_triggersRead = null;
                    }
                }
                if (!go)
                    continue;
                foreach (string trigger in read)
                    ResetTrigger(trigger);
                Enter(to, 0f);
                return;
            }
        }

        protected internal override void EngineUpdate()
        {
            Update(Time.deltaTime);
        }

        protected internal override void OnCloned()
        {
            m_states = new List<State>(m_states);
            m_transitions = new List<Transition>(m_transitions);
            Dictionary<string, Parameter> ps = new Dictionary<string, Parameter>();
            foreach (KeyValuePair<string, Parameter> kv in m_parameters)
                ps[kv.Key] = new Parameter { type = kv.Value.type, value = kv.Value.value };
            m_parameters = ps;
            m_triggersRead = null;
        }
    }
}
