// Stand-in for Unity's Component and Behaviour (UnityEngine): attachment to a GameObject, lookups, messages, enabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        // Player-loop state of this component (messages are delivered to MonoBehaviours only).
        internal bool m_awoken;
        internal bool m_enableCalled;
        internal bool m_started;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject != null ? m_gameObject.transform : null; }
        }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set
            {
                if (m_gameObject != null)
                    m_gameObject.name = value;
                else
                    base.name = value;
            }
        }

        // Called by the player loop once a frame, after LateUpdate, while the GameObject is active
        // (and, for a Behaviour, while enabled). Engine components advance their own time here.
        protected internal virtual void EngineUpdate() { }

        internal virtual void ResetForClone(GameObject owner)
        {
            m_gameObject = owner;
            m_destroyed = false;
            m_awoken = false;
            m_enableCalled = false;
            m_started = false;
        }

        // ---- lookups ----

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        // ---- Unity 4 component shortcuts ----

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // ---- messages ----
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                EngineHost.EnabledChanged(this);
            }
        }
    }
}
