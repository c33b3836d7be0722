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

        /// <summary>
        /// Unity's Keyframe also has a (time, value) constructor, which gives zero tangents; this
        /// stub has only this four-argument one.
        /// </summary>
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    // Keys are kept sorted by time. Before the first key and after the last the curve holds the end values
    // (Unity's default clamp wrap mode). Between keys: cubic Hermite with the keys' tangents; an infinite
    // tangent makes the segment a step (holds the left key's value).
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// Keys can be set only through the constructor in this stub; Unity's AnimationCurve also
        /// has keys, length, AddKey and MoveKey, and pre- and post-wrap modes.
        /// </summary>
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
                SetKeys(keys);
        }

        public AnimationCurve()
        {
        }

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
    }
}
