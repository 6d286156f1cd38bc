// Stand-in for the Unity engine: an ease-in-out curve between two keys, clamped past its ends.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// This stub keeps exactly two keys, unlike Unity's curve, which holds any number.
        /// </summary>
        [SerializeField]
        float m_TimeStart;
        [SerializeField]
        float m_ValueStart;
        [SerializeField]
        float m_TimeEnd = 1;
        [SerializeField]
        float m_ValueEnd = 1;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { m_TimeStart = timeStart, m_ValueStart = valueStart, m_TimeEnd = timeEnd, m_ValueEnd = valueEnd };
        }

        public float Evaluate(float time)
        {
            float span = m_TimeEnd - m_TimeStart;
            float u = span == 0 ? 1 : Mathf.Clamp01((time - m_TimeStart) / span);
            return m_ValueStart + (m_ValueEnd - m_ValueStart) * u * u * (3 - 2 * u);
        }
    }
}
