// Plain stand-in for the Unity engine: the player loop inside (objects, scenes, messages, coroutines, Invoke, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneRecord
    {
        public string name;
        public bool loading;     // its builder is running: objects made now get no messages yet
        public bool unloading;   // its roots go at the end of this frame
        public readonly List<GameObject> kept = new List<GameObject>();   // DontDestroyOnLoad during the build
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour target;
        public string name;
        public MethodInfo method;
        public double due;
        public float rate;       // < 0: once
    }

    internal static class EngineCore
    {
        public static int NextId;
        public static GameObject NextOwner;                       // the GameObject a component being constructed belongs to
        public static int AssetDepth;                             // > 0 while a prefab builder runs
        public static readonly List<GameObject> Objects = new List<GameObject>();          // not destroyed, creation order
        public static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>(); // awoken, in Awake order
        public static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        public static readonly List<Collider> Colliders = new List<Collider>();
        public static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        public static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        public static readonly List<SceneRecord> Scenes = new List<SceneRecord>();         // loaded, in load order
        public static readonly SceneRecord DontDestroyScene = new SceneRecord { name = "DontDestroyOnLoad" };
        public static readonly List<KeyValuePair<string, LoadSceneMode>> SceneLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        public static readonly Dictionary<string, Object> ResourceCache = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static double s_FixedAccumulator;

        // Where a new root object goes: nowhere while a prefab is built, else the active scene.
        public static SceneRecord SceneForNewObject()
        {
            if (AssetDepth > 0)
            {
                return null;
            }
            for (int i = Scenes.Count - 1; i >= 0; i--)
            {
                if (!Scenes[i].unloading)
                {
                    return Scenes[i];
                }
            }
            SceneRecord untitled = new SceneRecord { name = "Untitled" };
            Scenes.Add(untitled);
            return untitled;
        }

        // ---- messages ----

        // First method of that name walking up from the most-derived type. arg null: no parameters;
        // typeof(object): no parameter or one reference parameter (given null); else no parameter or one it fits.
        public static MethodInfo FindMethod(Type type, string name, Type arg)
        {
            var key = (type, name, arg);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    bool fits = ps.Length == 0 || (arg != null && ps.Length == 1 && (arg == typeof(object)
                        ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(arg)));
                    if (fits)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        public static object Call(MonoBehaviour target, MethodInfo method, object arg)
        {
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, target, method.Name);
                return null;
            }
        }

        public static void Send(MonoBehaviour target, string message)
        {
            MethodInfo m = FindMethod(target.GetType(), message, null);
            if (m != null)
            {
                Call(target, m, null);
            }
        }

        // As on a phone, an exception in one script is logged and the frame goes on.
        public static void LogException(Exception e, Object context, string where)
        {
            string who = context is null ? "" : context.GetType().Name + ".";
            // Goes to standard error rather than through Debug.LogException as in Unity.
            Console.Error.WriteLine("Exception in " + who + where + ": " + e);
        }

        // ---- activation ----

        // Brings a GameObject and its children in line with their activation: Awake on the first activation,
        // OnEnable/OnDisable, coroutines stopped on deactivation. Parents before children.
        public static void Refresh(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            if (!go.IsLiveActive)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken)
                    {
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Reconcile(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Refresh(child.m_GameObject);
            }
        }

        // A loaded scene wakes its objects children first, so a UI root that hides its panels in its own Awake
        // finds them already awake (the game's roots run after their panels, as its script order had them).
        private static void WakeChildrenFirst(GameObject go)
        {
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                WakeChildrenFirst(child.m_GameObject);
            }
            if (!go.m_Destroyed && go.IsLiveActive)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Reconcile(mb);
                    }
                }
            }
        }

        public static void Reconcile(MonoBehaviour mb)
        {
            if (mb.m_Destroyed)
            {
                return;
            }
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awoken && go.IsLiveActive)
            {
                mb.m_Awoken = true;
                Behaviours.Add(mb);
                Send(mb, "Awake");
            }
            bool should = !mb.m_Destroyed && mb.m_Enabled && go.IsLiveActive;
            if (should && !mb.m_EnabledSent)
            {
                mb.m_EnabledSent = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    PendingStart.Add(mb);
                }
                Send(mb, "OnEnable");
            }
            else if (!should && mb.m_EnabledSent)
            {
                mb.m_EnabledSent = false;
                Send(mb, "OnDisable");
            }
        }

        // ---- coroutines and Invoke ----

        public static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, mb))
                {
                    co.m_Done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                }
                if (co.IsReady())
                {
                    co.Step();
                }
            }
            Coroutines.RemoveAll(co => co.m_Done);
        }

        public static void AddInvoke(MonoBehaviour target, string name, float delay, float rate)
        {
            MethodInfo m = FindMethod(target.GetType(), name, null);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            Invokes.Add(new InvokeEntry { target = target, name = name, method = m, due = Time.s_Time + delay, rate = rate });
        }

        public static void CancelInvokes(MonoBehaviour target, string name)
        {
            Invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (name == null || i.name == name));
        }

        // Invokes run on scaled time, whether or not the behaviour is enabled, until cancelled or destroyed.
        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in Invokes.ToArray())
            {
                while (Invokes.Contains(entry) && !entry.target.m_Destroyed && entry.due <= Time.s_Time + 1e-6)
                {
                    if (entry.rate > 0f)
                    {
                        entry.due += entry.rate;
                    }
                    else
                    {
                        Invokes.Remove(entry);
                    }
                    Call(entry.target, entry.method, null);
                }
            }
            Invokes.RemoveAll(i => i.target.m_Destroyed);
        }

        // ---- the frame ----

        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            EngineHost.RaiseFrameStarted();
            RunSceneLoads();
            if (Time.timeScale > 0f)
            {
                s_FixedAccumulator += Time.s_DeltaTime;
                while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        RunMessage("FixedUpdate");
                        ContactSystem.Step();
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                }
            }
            // Start runs after the fixed steps, and RunMessage skips unstarted behaviours, so a
            // new behaviour gets no FixedUpdate in the frame it starts; Unity calls Start before
            // the first FixedUpdate.
            RunStarts();
            RunMessage("Update");
            RunCoroutines();
            RunInvokes();
            RunMessage("LateUpdate");
            ProcessDestroys();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in PendingStart.ToArray())
            {
                if (mb.m_Destroyed)
                {
                    PendingStart.Remove(mb);
                }
                else if (mb.m_EnabledSent)
                {
                    PendingStart.Remove(mb);
                    mb.m_StartQueued = false;
                    mb.m_Started = true;
                    MethodInfo m = FindMethod(mb.GetType(), "Start", null);
                    if (m != null && Call(mb, m, null) is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnabledSent && !mb.m_Destroyed)
                {
                    Send(mb, message);
                }
            }
        }

        // ---- scenes ----

        public static void QueueSceneLoad(string name, LoadSceneMode mode)
        {
            if (!SceneBuilders.ContainsKey(name))
            {
                // An unregistered name throws here; Unity logs an error for a scene that is not in
                // the build settings.
                throw new ArgumentException("Scene '" + name + "' has no builder registered with EngineHost.RegisterScene");
            }
            SceneLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        private static void RunSceneLoads()
        {
            KeyValuePair<string, LoadSceneMode>[] loads = SceneLoads.ToArray();
            SceneLoads.Clear();
            foreach (KeyValuePair<string, LoadSceneMode> load in loads)
            {
                LoadScene(load.Key, load.Value);
            }
        }

        private static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in LiveRoots())
                {
                    if (root.m_Scene != DontDestroyScene)
                    {
                        DestroyNow(root);
                    }
                }
                Scenes.Clear();
                Sweep();
            }
            SceneRecord scene = new SceneRecord { name = name, loading = true };
            Scenes.Add(scene);
            try
            {
                SceneBuilders[name]();
            }
            finally
            {
                scene.loading = false;
            }
            List<GameObject> roots = LiveRoots().FindAll(root => root.m_Scene == scene);
            foreach (GameObject kept in scene.kept)
            {
                kept.m_Scene = DontDestroyScene;
            }
            foreach (GameObject root in roots)
            {
                WakeChildrenFirst(root);
                Refresh(root);
            }
        }

        public static AsyncOperation UnloadScene(string name)
        {
            SceneRecord scene = Scenes.Find(s => s.name == name && !s.unloading);
            if (scene == null)
            {
                Debug.LogError("Scene to unload is invalid: " + name);
                return null;
            }
            scene.unloading = true;
            return new AsyncOperation();
        }

        // Roots of loaded scenes (and of DontDestroyOnLoad), in creation order.
        public static List<GameObject> LiveRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Objects)
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null && go.m_Scene != null
                    && (go.m_Scene == DontDestroyScene || Scenes.Contains(go.m_Scene)))
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        // ---- destruction ----

        private static void ProcessDestroys()
        {
            foreach (SceneRecord scene in Scenes.ToArray())
            {
                if (scene.unloading)
                {
                    foreach (GameObject root in LiveRoots())
                    {
                        if (root.m_Scene == scene)
                        {
                            DestroyNow(root);
                        }
                    }
                    Scenes.Remove(scene);
                }
            }
            Sweep();
        }

        public static void DestroyNow(Object o)
        {
            if (o.m_Destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (o is Transform t)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead: " + t.name);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            go.m_Dying = true;
            Refresh(go);
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        Send(mb, "OnDestroy");
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if (!(parent is null))
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnabledSent)
                {
                    mb.m_EnabledSent = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    Send(mb, "OnDestroy");
                }
                StopCoroutines(mb);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectTree(child.m_GameObject, all);
            }
        }

        // Drops destroyed entries from the registries.
        private static void Sweep()
        {
            Objects.RemoveAll(g => g.m_Destroyed);
            Behaviours.RemoveAll(b => b.m_Destroyed);
            PendingStart.RemoveAll(b => b.m_Destroyed);
            Colliders.RemoveAll(c => c.m_Destroyed);
            Invokes.RemoveAll(i => i.target.m_Destroyed);
            foreach (Coroutine co in Coroutines)
            {
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                }
            }
            Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- host ----

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_GameObject.IsLiveActive)
                {
                    Send(mb, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            foreach (Object o in ResourceCache.Values)
            {
                o.m_Destroyed = true;
            }
            Objects.Clear();
            Behaviours.Clear();
            PendingStart.Clear();
            Colliders.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Scenes.Clear();
            SceneLoads.Clear();
            SceneBuilders.Clear();
            PrefabBuilders.Clear();
            ResourceCache.Clear();
            ContactSystem.Clear();
            AssetDepth = 0;
            s_FixedAccumulator = 0.0;
            Time.Reset();
            Input.Clear();
            Random.InitState(Random.DefaultSeed);
        }
    }
}
