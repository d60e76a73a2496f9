// Plain stand-in for the Unity engine: Instantiate's deep copy and the serializer's defaults for new components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 8;

        public static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return CloneTree(go, parent, new Dictionary<Object, Object>());
            }
            if (original is Component component)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                CloneTree(component.m_GameObject, parent, map);
                return map[component];
            }
            Object copy = (Object)NewInstance(original.GetType());
            copy.m_InstanceID = ++EngineCore.NextId;
            CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Copies the hierarchy with every component; references inside it point at the copies.
        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject root = CopyObjects(original, null, map);
            root.m_Building = true;
            root.name = original.name + "(Clone)";
            Transform src = original.m_Transform;
            if (parent is null)
            {
                root.m_Transform.m_LocalPosition = src.position;
                root.m_Transform.m_LocalRotation = src.rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, 0);
                    if (from is Behaviour b)
                    {
                        ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                }
            }
            if (!(parent is null))
            {
                root.m_Transform.SetParent(parent, false);
            }
            root.m_Building = false;
            EngineCore.Refresh(root);
            return root;
        }

        private static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            copy.m_Placeholder = original.m_Placeholder;
            copy.layer = original.layer;
            copy.tag = original.tag;
            map[original] = copy;
            Transform from = original.m_Transform, to = copy.m_Transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (!(parent is null))
            {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
                copy.m_Scene = null;
            }
            foreach (Component c in original.m_Components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.CreateComponent(c.GetType());
                }
            }
            foreach (Transform child in original.m_Transform.m_Children)
            {
                CopyObjects(child.m_GameObject, to, map);
            }
            return copy;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        private static bool NotSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        // Every instance field of the type chain below the engine's own bases, except [NonSerialized] ones.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Every instance field not marked [NonSerialized] is copied here, private ones
                    // without [SerializeField] included, whereas Unity's Instantiate leaves such
                    // fields at their initial values in the copy.
                    if (!NotSerialized(f) && TryCopyValue(f.GetValue(from), map, depth, out object value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        // Values, strings and engine objects (remapped) as they are; arrays, lists and [Serializable] classes of
        // this assembly as new copies. Anything else (dictionaries, delegates...) keeps the copy's own initial value.
        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object obj)
            {
                copy = map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                return true;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                // Unity serializes no multidimensional arrays, so its copy keeps the field's
                // initial value, while this stub hands the copy a shallow clone of the array.
                if (array.Rank != 1)
                {
                    copy = array.Clone();
                    return true;
                }
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = array.GetValue(i);
                    result.SetValue(TryCopyValue(item, map, depth, out object c) ? c : item, i);
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    result.Add(TryCopyValue(item, map, depth, out object c) ? c : item);
                }
                copy = result;
                return true;
            }
            // Nesting stops after 8 levels of [Serializable] classes here, and deeper values keep
            // the copy's initial value; Unity's serializer stops at 10 levels.
            if (depth < MaxDepth && IsSerializableClass(type))
            {
                copy = NewInstance(type);
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            return false;
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.Assembly == typeof(Object).Assembly && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object NewInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        // As the engine's serializer does for a new component: serialized fields (public or [SerializeField]) that
        // are null get an empty string, an empty array or list, or a new instance of a [Serializable] class.
        public static void ApplySerializedDefaults(object target, int depth)
        {
            for (Type t = target.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (NotSerialized(f) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (depth < MaxDepth && IsSerializableClass(ft))
                    {
                        object made = NewInstance(ft);
                        ApplySerializedDefaults(made, depth + 1);
                        f.SetValue(target, made);
                    }
                }
            }
        }
    }
}
