// Plain stand-in of the Unity engine: the host-facing player loop (frames, lifecycle messages, destroys, scene loads, Instantiate).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        // settings (set by host/tests before start)
        public static Action<string> SceneBuilder;
        /// <summary>
        /// A fixed list set by the host, while Unity takes the scene list from the build settings.
        /// </summary>
        public static string[] BuildScenes = { "Loading", "Main", "RabbitPop", "StarshipDash" };
        public static string DataPath = Path.Combine(Environment.CurrentDirectory, "data");
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>
        /// Language, platform and screen size are fixed values that the host sets, while Unity
        /// reports the device's own.
        /// </summary>
        public static SystemLanguage Language = SystemLanguage.English;
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static int ScreenWidth = 720, ScreenHeight = 1280;
        public static bool LogToConsole = true;
        // records
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static List<Exception> Exceptions = new List<Exception>(); // exceptions thrown by messages/coroutines (Unity logs and goes on)

        public static event Action FrameUpdate;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> s_MainQueue = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool Building;
        static string s_PendingScene, s_AsyncScene;
        static AsyncOperation s_AsyncOp;
        internal static string ActiveScene = "";
        internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_KeysNext = new HashSet<KeyCode>();

        public static IEnumerable<GameObject> RootObjects => Objects.Where(g => g.m_Transform.m_Parent == null).ToArray();

        public static void RunOnMainThread(Action a) { if (a != null) s_MainQueue.Enqueue(a); }
        public static void PressKey(KeyCode key) => s_KeysNext.Add(key);

        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            var k = KeysDown; KeysDown = s_KeysNext; s_KeysNext = k; s_KeysNext.Clear();
            while (s_MainQueue.TryDequeue(out var a)) Guard(a);
            foreach (var b in Behaviours.ToArray())
                if (b.m_Awoken && !b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            // Only Start and Update are sent by this loop; FixedUpdate and LateUpdate, which Unity
            // also calls, are not sent.
            foreach (var b in Behaviours.ToArray())
                if (b.m_Started && !b.m_Destroyed && FindMessage(b.GetType(), "Update", s_NoArgs) != null && b.isActiveAndEnabled) Send(b, "Update");
            RunCoroutines(false);
            if (FrameUpdate != null) Guard(FrameUpdate);
            RunCoroutines(true);
            RunDestroys();
            PlayerPrefs.Flush();
            if (s_AsyncOp != null)
            {
                // Progress is simulated here: it rises by 0.3 per tick, capped at 0.9, and on a
                // later tick with allowSceneActivation set the scene loads synchronously, while
                // Unity loads in the background.
                if (s_AsyncOp.m_Progress < 0.9f) s_AsyncOp.m_Progress = Math.Min(0.9f, s_AsyncOp.m_Progress + 0.3f);
                else if (s_AsyncOp.allowSceneActivation)
                {
                    var op = s_AsyncOp; s_AsyncOp = null;
                    LoadScene(s_AsyncScene);
                    op.m_Progress = 1f; op.isDone = true;
                }
            }
            if (s_PendingScene != null) { var n = s_PendingScene; s_PendingScene = null; LoadScene(n); }
        }

        // ---- scenes ----
        public static void LoadScene(string name)
        {
            s_PendingScene = null;
            foreach (var root in RootObjects) if (!root.m_KeepOnLoad && !root.m_Destroyed) DestroyNow(root);
            ActiveScene = name;
            Building = true;
            // The scene's contents come from the host's SceneBuilder callback, not from a scene
            // file as in Unity; with no builder set, the scene stays empty.
            try { SceneBuilder?.Invoke(name); }
            catch (Exception e) { Report(e); }
            finally { Building = false; }
            foreach (var root in RootObjects) Awaken(root, false);
        }

        internal static void RequestScene(string name) => s_PendingScene = name;
        internal static string SceneName(int index) => index >= 0 && index < BuildScenes.Length ? BuildScenes[index] : throw new ArgumentException("Scene index out of range: " + index);
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            s_AsyncOp = new AsyncOperation();
            s_AsyncScene = name;
            return s_AsyncOp;
        }

        // ---- application events ----
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours.ToArray())
                if (b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy) Send(b, "OnApplicationPause", paused);
        }

        public static void Reset()
        {
            foreach (var root in RootObjects) if (!root.m_Destroyed) DestroyNow(root);
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); s_Destroys.Clear();
            while (s_MainQueue.TryDequeue(out _)) { }
            s_PendingScene = null; s_AsyncOp = null; ActiveScene = "";
            KeysDown.Clear(); s_KeysNext.Clear();
            Time.ResetClock();
            OpenedUrls.Clear(); QuitRequested = false; Exceptions.Clear();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Social.Active = null;
        }

        // ---- lifecycle ----
        static MethodInfo FindMessage(Type type, string name, Type[] args)
        {
            if (s_Messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return s_Messages[(type, name)] = m;
        }

        static readonly Type[] s_NoArgs = new Type[0], s_BoolArg = { typeof(bool) };
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = FindMessage(b.GetType(), message, args.Length == 0 ? s_NoArgs : s_BoolArg);
            if (m == null) return null;
            try { return m.Invoke(b, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return null;
        }

        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        // Runs Awake on every not yet awoken behaviour of the active part of the subtree (not while a scene is being built),
        // then OnEnable on each enabled one: on all of them when the subtree has just become active, else on the new ones.
        internal static void Awaken(GameObject root, bool activated = true)
        {
            if (Building || root.m_Destroyed || !root.activeInHierarchy) return;
            foreach (var b in root.GetComponentsInChildren<MonoBehaviour>())
            {
                if (b.m_Destroyed || !b.gameObject.activeInHierarchy || (b.m_Awoken && !activated)) continue;
                if (!b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
                if (b.enabled) Send(b, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            // No OnDisable is sent here, while Unity sends OnDisable to each enabled behaviour
            // that goes inactive.
            if (wasActive && !now) StopInactiveCoroutines();
            else if (!wasActive && now) Awaken(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour b) Behaviours.Add(b);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: not a component type: " + type);
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            var c = (Component)New(type);
            Attach(go, c);
            if (c is MonoBehaviour b && !Building && go.activeInHierarchy) { b.m_Awoken = true; Send(b, "Awake"); Send(b, "OnEnable"); }
            return c;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float delay) => s_Destroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay));

        static void RunDestroys()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var due = s_Destroys.Where(d => d.Value <= Time.time).ToList();
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (var d in due) if (!d.Key.m_Destroyed) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            switch (o)
            {
                case GameObject g:
                    var all = new List<GameObject>();
                    Subtree(g.m_Transform, all);
                    foreach (var go in all)
                        foreach (var b in go.m_Components.OfType<MonoBehaviour>().ToArray())
                        {
                            StopCoroutines(b);
                            // Only OnDestroy is sent here; Unity first sends OnDisable to
                            // behaviours that were active and enabled.
                            if (b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
                        }
                    g.m_Transform.m_Parent?.m_Children.Remove(g.m_Transform);
                    g.m_Transform.m_Parent = null;
                    foreach (var go in all)
                    {
                        go.m_Destroyed = true;
                        foreach (var c in go.m_Components) c.m_Destroyed = true;
                    }
                    Objects.RemoveAll(x => x.m_Destroyed);
                    Behaviours.RemoveAll(x => x.m_Destroyed);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                        if (mb.m_Awoken) Send(mb, "OnDestroy");
                        Behaviours.Remove(mb);
                    }
                    c.m_GameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    o.m_Destroyed = true;
                    break;
            }
        }

        static void Subtree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (var ch in t.m_Children.ToArray()) Subtree(ch, list);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.m_KeepOnLoad = true;
        }

        // ---- Instantiate: deep copy with remapping of references inside the copied tree ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects and Components can be cloned here, because any other Object fails
            // this cast, while Unity can also instantiate assets such as ScriptableObjects.
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo.m_Transform, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) { root.m_Transform.m_Parent = parent; parent.m_Children.Add(root.m_Transform); }
            Awaken(root);
            return map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            var sg = src.m_GameObject;
            var go = new GameObject(sg.name);
            go.m_Active = sg.m_Active;
            map[sg] = go; map[src] = go.m_Transform;
            foreach (var c in sg.m_Components)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                Attach(go, n);
                map[c] = n;
            }
            foreach (var ch in src.m_Children)
            {
                var cg = CloneTree(ch, map);
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Serialized fields: engine fields (unless [NonSerialized]); game fields that are public or [SerializeField], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly == typeof(Object).Assembly) { list.Add(f); continue; }
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case UnityEventBase e: return e.CloneWith(map);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) list.Add(CopyValue(x, map, depth));
                return list;
            }
            // Value types come back unchanged, so object references inside a copied struct keep
            // pointing at the original tree, while Unity remaps them to the clones.
            if (t.IsValueType || depth >= 8 || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
