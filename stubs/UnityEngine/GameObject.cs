// Plain stand-in for the Unity engine: GameObject (components, activation, lookups, Find, SendMessage, placeholders).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal SceneRecord m_Scene;        // meaningful on roots: null = asset (prefab), else the scene it belongs to
        internal bool m_ActiveSelf = true;
        internal bool m_Placeholder;         // made up for something missing: GetComponent<T>() adds what it lacks
        internal bool m_Dying;               // being destroyed: treated as inactive while OnDisable/OnDestroy run
        internal bool m_Building;            // a clone under construction: no messages yet

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Scene = EngineCore.SceneForNewObject();
            EngineCore.Objects.Add(this);
            m_Transform = (Transform)CreateComponent(typeof(Transform));
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        /// <summary>
        /// Any int is accepted here; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted here; Unity rejects a tag not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores the call here; in Unity it throws
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineCore.Refresh(this);
        }

        internal GameObject Root
        {
            get
            {
                Transform t = m_Transform;
                while (!(t.m_Parent is null))
                {
                    t = t.m_Parent;
                }
                return t.m_GameObject;
            }
        }

        // Part of a scene (loaded or loading), not an asset, not destroyed.
        internal bool IsInScene => !m_Destroyed && Root.m_Scene != null;

        // Active in a scene that has finished loading, not being built or destroyed: messages flow.
        internal bool IsLiveActive
        {
            get
            {
                if (m_Destroyed)
                {
                    return false;
                }
                for (Transform t = m_Transform; ; t = t.m_Parent)
                {
                    GameObject g = t.m_GameObject;
                    if (!g.m_ActiveSelf || g.m_Dying || g.m_Building)
                    {
                        return false;
                    }
                    if (t.m_Parent is null)
                    {
                        return g.m_Scene != null && !g.m_Scene.loading;
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (type.IsAbstract || type == typeof(Transform))
            {
                throw new ArgumentException("Cannot add a component of type " + type.Name);
            }
            // Only the first type of each RequireComponent is added here; Unity's attribute can
            // name up to three and adds each.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = CreateComponent(type);
            ObjectCloner.ApplySerializedDefaults(c, 0);
            if (c is MonoBehaviour mb)
            {
                EngineCore.Reconcile(mb);
            }
            return c;
        }

        // Creates and attaches a component without messages.
        internal Component CreateComponent(Type type)
        {
            EngineCore.NextOwner = this;
            Component c = (Component)Activator.CreateInstance(type, true);
            EngineCore.NextOwner = null;
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Collider col)
            {
                EngineCore.Colliders.Add(col);
            }
            return c;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            // Unity's GetComponent never adds a component; it returns null when none matches.
            if (m_Placeholder && !m_Destroyed)
            {
                Type add = InventedType(typeof(T));
                if (add != null)
                {
                    return (T)(object)AddComponent(add);
                }
            }
            return default(T);
        }

        // What a placeholder adds when asked for a T it lacks.
        private static Type InventedType(Type t)
        {
            if (t == typeof(Collider))
            {
                return typeof(BoxCollider);
            }
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
            {
                return null;
            }
            return t;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        // The object itself is always searched; children only when active in the hierarchy, unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // Unity skips the object itself when it is inactive and includeInactive is false; this
            // stub searches it anyway.
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.activeInHierarchy)
                {
                    T found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            // Unlike Unity, the object's own components are collected even when it is inactive and
            // includeInactive is false.
            CollectInChildren(this, list, includeInactive);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.activeInHierarchy)
                {
                    CollectInChildren(child.m_GameObject, list, includeInactive);
                }
            }
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        // Calls the named method on every MonoBehaviour that has one (any access, most-derived declaration).
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy || m_Destroyed)
            {
                return;
            }
            Type argType = value == null ? typeof(object) : value.GetType();
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = EngineCore.FindMethod(mb.GetType(), methodName, argType);
                if (m != null)
                {
                    received = true;
                    EngineCore.Call(mb, m, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        // By name, or by path from a root ("Root/Child/Leaf"), among active objects of the scenes.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (GameObject go in EngineCore.Objects.ToArray())
            {
                if (!go.IsInScene || !go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1 && go.name == parts[0])
                {
                    return go;
                }
                if (parts.Length > 1 && go.m_Transform.m_Parent is null && go.name == parts[0])
                {
                    Transform t = go.m_Transform;
                    for (int i = 1; i < parts.Length && !(t is null); i++)
                    {
                        t = t.FindChild(parts[i]);
                    }
                    if (!(t is null) && t.m_GameObject.activeInHierarchy)
                    {
                        return t.m_GameObject;
                    }
                }
            }
            return null;
        }
    }
}
