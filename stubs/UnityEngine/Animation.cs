// Plain stand-in for the Unity engine: Animator (keeps its parameters, every state reads as finished), AnimationCurve, Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's AnimatorStateInfo, this one carries only the state's length, with no
    /// normalized time, name or loop flag to read.
    /// </summary>
    public struct AnimatorStateInfo
    {
        private readonly float m_Length;

        internal AnimatorStateInfo(float length)
        {
            m_Length = length;
        }

        public float length => m_Length;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        private readonly HashSet<string> m_Triggers = new HashSet<string>();
        private readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();

        /// <summary>
        /// A trigger is only recorded here and never consumed or acted on, where in Unity it drives
        /// the controller's state transitions.
        /// </summary>
        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
        }

        public void SetInteger(string name, int value)
        {
            m_Integers[name] = value;
        }

        // No clips play here: the current state is one second long and already finished.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex != 0)
            {
                throw new ArgumentException("Invalid layer index " + layerIndex);
            }
            return new AnimatorStateInfo(1f);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys ?? new Keyframe[0];
        }

        // Hermite between keys with their tangents; the end values hold outside the keys.
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            Keyframe first = m_Keys[0], last = m_Keys[m_Keys.Length - 1];
            if (time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
