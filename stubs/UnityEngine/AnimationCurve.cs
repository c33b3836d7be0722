// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine): Hermite-spline curves evaluated from their keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;
        private int m_TangentMode;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
            m_TangentMode = 0;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
            m_TangentMode = 0;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
        public int tangentMode { get { return m_TangentMode; } set { m_TangentMode = value; } }
    }

    // Keys are kept sorted by time. Before the first key and after the last the curve holds the end values
    // (Unity's default clamp wrap mode). Between keys: cubic Hermite with the keys' tangents; an infinite
    // tangent makes the segment a step (holds the left key's value).
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
                SetKeys(keys);
        }

        public AnimationCurve()
        {
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set { SetKeys(value ?? new Keyframe[0]); }
        }

        public int length { get { return m_Keys.Count; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        private void SetKeys(Keyframe[] keys)
        {
            m_Keys = new List<Keyframe>(keys);
            SortKeys();
        }

        private void SortKeys()
        {
            // Stable sort by time.
            List<KeyValuePair<int, Keyframe>> indexed = new List<KeyValuePair<int, Keyframe>>();
            for (int i = 0; i < m_Keys.Count; i++)
                indexed.Add(new KeyValuePair<int, Keyframe>(i, m_Keys[i]));
            indexed.Sort((a, b) =>
            {
                int c = a.Value.time.CompareTo(b.Value.time);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            m_Keys.Clear();
            foreach (KeyValuePair<int, Keyframe> kv in indexed)
                m_Keys.Add(kv.Value);
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
                return 0f;
            if (count == 1 || time <= m_Keys[0].time)
                return m_Keys[0].value;
            if (time >= m_Keys[count - 1].time)
                return m_Keys[count - 1].value;

            int i = 0;
            while (i < count - 2 && time >= m_Keys[i + 1].time)
                i++;
            Keyframe k0 = m_Keys[i];
            Keyframe k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
                return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;

            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
        }

        // Returns the index of the new key, or -1 if a key already exists at that time.
        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (m_Keys[i].time == key.time)
                    return -1;
            }
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time)
                index++;
            m_Keys.Insert(index, key);
            return index;
        }

        public int MoveKey(int index, Keyframe key)
        {
            m_Keys.RemoveAt(index);
            int at = 0;
            while (at < m_Keys.Count && m_Keys[at].time < key.time)
                at++;
            m_Keys.Insert(at, key);
            return at;
        }

        public void RemoveKey(int index)
        {
            m_Keys.RemoveAt(index);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }
}
