// Stand-in for Unity's legacy Animation (UnityEngine): clips and their states by name, playing time, wrap modes
// and animation events (sent with SendMessage when a clip's time passes them); no pose is computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WrapMode also has Clamp, which equals Once (1); this stub leaves it out, so code
    /// naming WrapMode.Clamp does not build against it.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public int intParameter;
        public float floatParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        /// <summary>
        /// Unity exposes these through the read-only properties animationState, animatorStateInfo,
        /// isFiredByLegacy and isFiredByAnimator; this stub keeps them internal, so a receiver
        /// cannot read which state or Animator fired the event.
        /// </summary>
        internal AnimationState m_state;
        internal AnimatorStateInfo m_animatorStateInfo;
        internal bool m_fromAnimator;

        public AnimationEvent()
        {
        }

        // Host convenience (not Unity): an event calling functionName at time seconds into its clip.
        public AnimationEvent(string functionName, float time)
        {
            this.functionName = functionName;
            this.time = time;
        }

        internal AnimationEvent Copy()
        {
            return (AnimationEvent)MemberwiseClone();
        }
    }

    /// <summary>
    /// Unity's AnimationClip derives from Motion and also offers events, frameRate, legacy and
    /// SetCurve; this stub keeps only name, length, wrapMode and AddEvent, and its clips carry no
    /// curves, so nothing is animated.
    /// </summary>
    public class AnimationClip : Object
    {
        float m_length;
        WrapMode m_wrapMode = WrapMode.Default;
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        public AnimationClip()
        {
            name = "";
        }

        // Host API (not Unity): a clip of the given length in seconds carrying these events.
        public static AnimationClip Create(string name, float length, params AnimationEvent[] events)
        {
            return Create(name, length, WrapMode.Default, events);
        }

        public static AnimationClip Create(string name, float length, WrapMode wrapMode, params AnimationEvent[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.m_length = Mathf.Max(0f, length);
            clip.m_wrapMode = wrapMode;
            if (events != null)
            {
                foreach (AnimationEvent e in events)
                    clip.AddEvent(e);
            }
            return clip;
        }

        public float length
        {
            get { return m_length; }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null)
                throw new ArgumentNullException("evt");
            AnimationEvent copy = evt.Copy();
            int i = m_events.Count;
            while (i > 0 && m_events[i - 1].time > copy.time)
                i--;
            m_events.Insert(i, copy);
        }

        internal List<AnimationEvent> EventList
        {
            get { return m_events; }
        }
    }

    /// <summary>
    /// Unity's AnimationState also has blendMode, normalizedSpeed, AddMixingTransform and
    /// RemoveMixingTransform; this stub has none of them, and weight and layer only affect which
    /// states Play stops, not any blending.
    /// </summary>
    public class AnimationState
    {
        internal Animation m_animation;
        AnimationClip m_clip;
        string m_name;
        float m_time;
        float m_speed = 1f;
        bool m_enabled;
        float m_weight;
        WrapMode m_wrapMode;
        int m_layer;
        internal bool m_includeStart = true;    // events at the current time are still due

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            m_animation = animation;
            m_clip = clip;
            m_name = name;
            m_wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : animation.wrapMode;
        }

        internal AnimationState CloneFor(Animation owner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.m_animation = owner;
            return s;
        }

        public AnimationClip clip
        {
            get { return m_clip; }
        }

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public float length
        {
            get { return m_clip.length; }
        }

        public float time
        {
            get { return m_time; }
            set
            {
                m_time = value;
                m_includeStart = true;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? m_time / length : 0f; }
            set { time = value * length; }
        }

        public float speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value && !m_enabled)
                    m_includeStart = true;
                m_enabled = value;
            }
        }

        public float weight
        {
            get { return m_weight; }
            set { m_weight = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        // Moves time by dt * speed, fires the clip's events passed on the way, and stops a clip that plays once
        // at its end (rewinding it), as Unity does.
        internal void Advance(float dt)
        {
            if (!m_enabled)
                return;
            float len = length;
            float prev = m_time;
            float cur = prev + dt * m_speed;
            bool includeStart = m_includeStart;
            m_includeStart = false;
            WrapMode mode = m_wrapMode == WrapMode.Default ? WrapMode.Once : m_wrapMode;

            if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
            {
                m_time = cur;
                AnimationEvents.FireRepeating(m_animation.gameObject, m_clip, this, prev, cur, len, mode == WrapMode.PingPong, includeStart);
                return;
            }

            // Once / ClampForever: the clip runs between 0 and its length.
            float a = Mathf.Clamp(prev, 0f, len), b = Mathf.Clamp(cur, 0f, len);
            m_time = cur;
            if (a != b || includeStart)
                AnimationEvents.FireSpan(m_animation.gameObject, m_clip, this, a, b, includeStart);
            bool ended = m_speed > 0f ? cur >= len : (m_speed < 0f && cur <= 0f);
            if (ended)
            {
                if (mode == WrapMode.ClampForever)
                    m_time = m_speed > 0f ? len : 0f;
                else if (m_enabled && m_animation != null)
                {
                    // Stopping also rewinds.
                    m_enabled = false;
                    m_weight = 0f;
                    m_time = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Unity's Animation also offers CrossFade, Blend, PlayQueued, Rewind, RemoveClip,
    /// GetClipCount, animatePhysics and cullingType; this stub has none of them, so it can only
    /// play, stop and sample, and several states enabled at once are never blended.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        AnimationClip m_clip;
        bool m_playAutomatically = true;
        WrapMode m_wrapMode = WrapMode.Default;
        List<AnimationState> m_states = new List<AnimationState>();
        int m_lastUpdateFrame = int.MinValue;
        bool m_commandSinceUpdate;
        int m_sampleCount;

        public bool playAutomatically
        {
            get { return m_playAutomatically; }
            set { m_playAutomatically = value; }
        }

        // The default clip (played by Play() and when playAutomatically).
        public AnimationClip clip
        {
            get { return m_clip; }
            set
            {
                m_clip = value;
                if (value != null && GetState(value.name) == null)
                    AddClip(value, value.name);
            }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set
            {
                m_wrapMode = value;
                foreach (AnimationState s in m_states)
                    s.wrapMode = s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : value;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states)
                {
                    if (s.enabled)
                        return true;
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        AnimationState GetState(string name)
        {
            foreach (AnimationState s in m_states)
            {
                if (s.name == name)
                    return s;
            }
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
                throw new NullReferenceException("clip");
            AnimationState existing = GetState(newName);
            if (existing != null)
                m_states.Remove(existing);
            m_states.Add(new AnimationState(this, clip, newName));
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = GetState(name);
            return s != null && s.enabled;
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (m_clip == null)
                return false;
            return Play(m_clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        // Starts the state from where its time stands (a stopped state has been rewound) and stops the others of
        // its layer (or all).
        public bool Play(string animation, PlayMode mode)
        {
            m_commandSinceUpdate = true;
            AnimationState target = GetState(animation);
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\n"
                    + "Please attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
                return false;
            }
            foreach (AnimationState s in m_states)
            {
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer) && s.enabled)
                    StopState(s);
            }
            target.enabled = true;
            target.weight = 1f;
            return true;
        }

        static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.weight = 0f;
            s.time = 0f;
        }

        public void Stop()
        {
            m_commandSinceUpdate = true;
            foreach (AnimationState s in m_states)
                StopState(s);
        }

        // Applies the states' current times to the pose; with no pose here, nothing moves and no event fires.
        public void Sample()
        {
            m_sampleCount++;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_states).GetEnumerator();
        }

        // Each frame while enabled on an active object: when newly enabled, the default clip starts if
        // playAutomatically (unless a script already played or stopped something); then time advances.
        protected internal override void EngineUpdate()
        {
            int frame = Time.frameCount;
            bool newlyEnabled = m_lastUpdateFrame == int.MinValue || frame - m_lastUpdateFrame > 1;
            m_lastUpdateFrame = frame;
            if (newlyEnabled && !m_commandSinceUpdate && m_playAutomatically && m_clip != null && !isPlaying)
                Play(m_clip.name);
            m_commandSinceUpdate = false;
            float dt = Time.deltaTime;
            foreach (AnimationState s in new List<AnimationState>(m_states))
                s.Advance(dt);
        }

        protected internal override void OnCloned()
        {
            List<AnimationState> copies = new List<AnimationState>();
            foreach (AnimationState s in m_states)
                copies.Add(s.CloneFor(this));
            m_states = copies;
            m_lastUpdateFrame = int.MinValue;
            m_commandSinceUpdate = false;
        }
    }

    // Sends animation events to the GameObject's scripts (shared by Animation and Animator).
    internal static class AnimationEvents
    {
        // Events with time in (a, b] going forward, [b, a) going back; includeStart also takes the event at a.
        internal static void FireSpan(GameObject go, AnimationClip clip, AnimationState state, float a, float b, bool includeStart, Animator animator = null)
        {
            List<AnimationEvent> due = new List<AnimationEvent>();
            List<AnimationEvent> events = clip.EventList;
            if (b >= a)
            {
                foreach (AnimationEvent e in events)
                {
                    if ((e.time > a || (includeStart && e.time == a)) && e.time <= b)
                        due.Add(e);
                }
            }
            else
            {
                for (int i = events.Count - 1; i >= 0; i--)
                {
                    AnimationEvent e = events[i];
                    if ((e.time < a || (includeStart && e.time == a)) && e.time >= b)
                        due.Add(e);
                }
            }
            foreach (AnimationEvent e in due)
            {
                if (go == null)
                    return;
                AnimationEvent sent = e.Copy();
                sent.m_state = state;
                if (animator != null)
                {
                    sent.m_fromAnimator = true;
                    sent.m_animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                }
                Send(go, sent);
            }
        }

        // A looping (or ping-pong) clip: the time from prev to cur is cut at each multiple of len.
        internal static void FireRepeating(GameObject go, AnimationClip clip, AnimationState state, float prev, float cur, float len, bool pingPong, bool includeStart, Animator animator = null)
        {
            if (len <= 0f || clip.EventList.Count == 0)
                return;
            if (prev == cur)
            {
                if (includeStart)
                {
                    float local = Local(prev, len, pingPong);
                    FireSpan(go, clip, state, local, local, true, animator);
                }
                return;
            }
            bool forward = cur > prev;
            float t = prev;
            bool first = includeStart;
            int guard = 0;
            while ((forward ? t < cur : t > cur) && guard++ < 10000)
            {
                float cycle = Mathf.Floor(t / len);
                if (!forward && t == cycle * len)
                    cycle -= 1f;
                float boundary = forward ? (cycle + 1f) * len : cycle * len;
                float end = forward ? Mathf.Min(boundary, cur) : Mathf.Max(boundary, cur);
                float la = t - cycle * len, lb = end - cycle * len;
                bool reversed = pingPong && ((int)cycle & 1) == 1;
                if (reversed)
                {
                    la = len - la;
                    lb = len - lb;
                }
                FireSpan(go, clip, state, la, lb, first, animator);
                first = false;
                if (end == boundary && end != cur)
                {
                    // Crossing into the next cycle: a looping clip's events at time 0 are due again.
                    first = true;
                }
                t = end;
                if (go == null)
                    return;
            }
        }

        static float Local(float t, float len, bool pingPong)
        {
            float cycle = Mathf.Floor(t / len);
            float local = t - cycle * len;
            if (pingPong && ((int)cycle & 1) == 1)
                local = len - local;
            return local;
        }

        // Calls the event's function on the object's scripts with the parameter its method takes (or none).
        internal static void Send(GameObject go, AnimationEvent e)
        {
            if (string.IsNullOrEmpty(e.functionName))
                return;
            ParameterInfo[] parameters;
            if (!FindReceiver(go, e.functionName, out parameters))
            {
                if (e.messageOptions == SendMessageOptions.RequireReceiver)
                    Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
                return;
            }
            if (parameters.Length == 0)
            {
                go.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Type p = parameters[0].ParameterType;
            object arg;
            if (p == typeof(int))
                arg = e.intParameter;
            else if (p == typeof(float))
                arg = e.floatParameter;
            else if (p == typeof(string))
                arg = e.stringParameter;
            else if (p == typeof(AnimationEvent))
                arg = e;
            else if (typeof(Object).IsAssignableFrom(p))
                arg = e.objectReferenceParameter;
            else if (p.IsEnum)
                arg = Enum.ToObject(p, e.intParameter);
            else if (p == typeof(object))
                arg = e;
            else
                arg = e.stringParameter;
            go.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool FindReceiver(GameObject go, string name, out ParameterInfo[] parameters)
        {
            parameters = null;
            ParameterInfo[] fallback = null;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null)
                    continue;
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name)
                            continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 1)
                        {
                            parameters = ps;
                            return true;
                        }
                        if (ps.Length == 0 && fallback == null)
                            fallback = ps;
                    }
                }
            }
            parameters = fallback;
            return fallback != null;
        }
    }
}
