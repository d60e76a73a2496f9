// Plain stand-in for the Unity engine: UnityEngine.Object (names, Unity-null, Instantiate, DontDestroyOnLoad).
using System;

namespace UnityEngine
{
    public class Object
    {
        internal int m_InstanceID;
        internal bool m_Destroyed;
        private string m_Name = "";

        public Object()
        {
            m_InstanceID = ++EngineCore.NextId;
        }

        public virtual string name { get => m_Name; set => m_Name = value; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (!(go.transform.m_Parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
                return;
            }
            if (go.m_Scene != null && go.m_Scene.loading)
            {
                go.m_Scene.kept.Add(go);
            }
            else if (go.m_Scene != null)
            {
                go.m_Scene = EngineCore.DontDestroyScene;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineCore.Objects.ToArray())
            {
                if (!go.IsInScene || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        private static bool IsNull(Object o) => o is null || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other is null)
            {
                return m_Destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() => m_InstanceID;
        /// <summary>
        /// This stub writes the short type name, such as "Cube (GameObject)", where Unity writes
        /// the full name, such as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
    }
}
