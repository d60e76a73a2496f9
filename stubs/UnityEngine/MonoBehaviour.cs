// Plain stand-in for the Unity engine: MonoBehaviour (coroutines and Invoke by method name).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;        // Awake has been called
        internal bool m_EnabledSent;   // OnEnable has been called and OnDisable not since
        internal bool m_Started;       // Start has been called
        internal bool m_StartQueued;   // waiting in EngineCore.PendingStart

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // An inactive or destroyed owner gives null with a warning here, where Unity reports
            // this as an error.
            if (!m_GameObject.IsLiveActive || m_Destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineCore.Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this))
            {
                routine.m_Done = true;
            }
        }

        public void StopAllCoroutines()
        {
            EngineCore.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineCore.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineCore.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineCore.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineCore.CancelInvokes(this, methodName);
        }
    }
}
