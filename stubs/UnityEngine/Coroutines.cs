// Plain stand-in for the Unity engine: coroutines and what they can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Unity's WaitForSecondsRealtime is a CustomYieldInstruction, which is an IEnumerator; here it
    /// is a plain class that Coroutine recognizes and times on unscaled time.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;

        public WaitForSecondsRealtime(float time)
        {
            m_Seconds = time;
        }
    }

    /// <summary>
    /// Empty here, unlike Unity's; yielding one resumes the coroutine the next frame instead of
    /// when the operation finishes.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private const double Epsilon = 1e-6;

        internal readonly MonoBehaviour m_Owner;
        internal bool m_Done;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private int m_ReadyFrame;        // earliest frame to resume in
        private double m_ResumeAt;       // for WaitForSecondsRealtime (unscaled)

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        // Whether the coroutine-phase resume condition holds now.
        internal bool IsReady()
        {
            if (m_Done || Time.s_FrameCount < m_ReadyFrame)
            {
                return false;
            }
            if (m_Wait is WaitForSecondsRealtime)
            {
                return Time.s_UnscaledTime + Epsilon >= m_ResumeAt;
            }
            if (m_Wait is Coroutine other)
            {
                return other.m_Done;
            }
            return true;
        }

        // Runs the routine to its next yield; nested enumerators run inside it until they end.
        internal void Step()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0)
                {
                    m_Done = true;
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineCore.LogException(e, m_Owner, "coroutine");
                    m_Done = true;
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator inner)
                {
                    m_Stack.Push(inner);
                    continue;
                }
                m_Wait = yielded;
                m_ReadyFrame = Time.s_FrameCount + 1;
                if (yielded is WaitForSecondsRealtime realtime)
                {
                    m_ResumeAt = Time.s_UnscaledTime + realtime.m_Seconds;
                }
                return;
            }
        }
    }
}
