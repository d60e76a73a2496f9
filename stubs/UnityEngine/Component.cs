// Plain stand-in for the Unity engine: Component and Behaviour.
namespace UnityEngine
{
    /// <summary>
    /// A destroyed object ignores SetActive here; in Unity the call throws
    /// MissingReferenceException.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
            m_GameObject = EngineCore.NextOwner;
        }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                {
                    EngineCore.Reconcile(mb);
                }
            }
        }

        // For a MonoBehaviour: OnEnable has run and OnDisable has not (what "running" means to NGUI tweens).
        public bool isActiveAndEnabled
        {
            get
            {
                if (this is MonoBehaviour mb)
                {
                    return mb.m_EnabledSent && !m_Destroyed;
                }
                return m_Enabled && m_GameObject.IsLiveActive;
            }
        }
    }
}
