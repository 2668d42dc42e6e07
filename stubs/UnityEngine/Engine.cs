// Stand-in for the Unity engine's player loop: the objects of the loaded scenes, frames with Awake, Start,
// Update and OnDestroy, coroutines on virtual time, scene loading through the scene composition the host
// hands in, and Find by name or path. Not part of Unity's API: the host (stubs/Player) and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a frame-stepped imitation of Unity's player loop over a static list of game objects:
    /// RunFrames processes queued scene loads and wakes pending components. It then calls Start,
    /// Update, coroutine steps and LateUpdate on live behaviours, advances virtual time and carries
    /// out delayed destroys that have come due. Scenes are built by the host's SceneBuilder
    /// callback while building names the scene, so new objects land in that scene and their Awake
    /// waits until the build ends. Message methods are found by reflection and cached per type and
    /// name.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame adds this fixed step times Time.timeScale to virtual time, whereas Unity's
        /// frame time follows the real clock.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> toAwake = new List<Component>();
        static readonly List<KeyValuePair<float, Object>> toDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<string> scenes = new List<string>();
        static readonly Dictionary<string, AsyncOperation> pendingLoads = new Dictionary<string, AsyncOperation>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> loadOrder = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly Dictionary<string, string> absent = new Dictionary<string, string>();
        static string building;
        static string running;
        static string activeScene = "";

        internal static float time;
        internal static int frameCount;

        /// <summary>The scene composition: builds the objects of the named scene.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Called when the game calls Application.Quit.</summary>
        public static bool QuitRequested;

        public static IEnumerable<string> LoadedScenes { get { return scenes.ToList(); } }

        public static string ActiveScene { get { return activeScene; } }

        /// <summary>Drops every object and scene: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.destroyed = true;
            objects.Clear();
            toAwake.Clear();
            toDestroy.Clear();
            scenes.Clear();
            pendingLoads.Clear();
            loadOrder.Clear();
            absent.Clear();
            building = null;
            activeScene = "";
            time = 0;
            frameCount = 0;
            QuitRequested = false;
            Input.Clear();
        }

        /// <summary>The objects of a scene (all scenes when null), in creation order.</summary>
        public static List<GameObject> ObjectsOf(string scene)
        {
            return objects.Where(g => !g.destroyed && (scene == null || g.scene == scene)).ToList();
        }

        /// <summary>Runs frames: pending scene loads, Start, Update, coroutines, delayed destroys.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        static void Frame()
        {
            ProcessLoads();
            AwakePending();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Live(mb)) Call(mb, "Update", null);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!Live(mb)) continue;
                running = mb.gameObject.scene;
                foreach (Coroutine co in mb.coroutines.ToList())
                    if (!co.done && co.Ready()) co.Step();
                running = null;
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Live(mb)) Call(mb, "LateUpdate", null);
            time += FrameTime * Time.timeScale;
            frameCount++;
            foreach (var d in toDestroy.Where(d => d.Key <= time).ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d.Value);
            }
            Input.Clear();
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => !g.destroyed && g.scene != null && (scenes.Contains(g.scene) || g.scene == DontDestroyScene || g.scene == ""))
                .SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed && g.scene != null).ToList();
        }

        // A new object belongs to the scene being built, else to the scene of the script that makes it.
        internal static string SceneForNewObject() { return building ?? running ?? activeScene; }

        /// <summary>Takes an object out of the scenes: a prefab, copied by Instantiate, never awake itself.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
            {
                g.scene = null;
                toAwake.RemoveAll(c => c.gameObject == g);
            }
        }

        internal static void MoveToScene(GameObject go, string scene)
        {
            foreach (GameObject g in Hierarchy(go)) g.scene = scene;
        }

        internal static Transform TransformOf(Object o)
        {
            return o is GameObject g ? g.transform : ((Component)o).transform;
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform t in root.transform.children.ToList())
                foreach (GameObject g in Hierarchy(t.gameObject)) yield return g;
        }

        internal static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Transform) && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        // Awake runs when a component is added to an active object, except while a scene is being built:
        // then it runs once the scene's Inspector values are all set, as a loaded scene has them.
        internal static void ComponentAdded(Component c)
        {
            toAwake.Add(c);
            if (building == null) AwakePending();
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (building == null) AwakePending();
            bool on = go.activeInHierarchy;
            foreach (GameObject g in Hierarchy(go))
                foreach (Component c in g.components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || !mb.enabled) continue;
                    if (!on) foreach (Coroutine co in mb.coroutines) co.done = true;
                    if (!toAwake.Contains(c)) Call(c, on ? "OnEnable" : "OnDisable", null);
                }
        }

        static void AwakePending()
        {
            while (true)
            {
                Component c = toAwake.FirstOrDefault(x => x.destroyed || x.gameObject.activeInHierarchy);
                if (c == null) return;
                toAwake.Remove(c);
                if (c.destroyed) continue;
                Call(c, "Awake", null);
                if (c is Behaviour b && b.enabled) Call(c, "OnEnable", null);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message method (public or private) by name, as the engine does.</summary>
        public static object Call(Component c, string name, object arg)
        {
            MethodInfo m;
            if (!methods.TryGetValue((c.GetType(), name), out m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(c.GetType(), name)] = m;
            }
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            object result;
            string was = running;
            running = c.gameObject?.scene ?? running;
            try
            {
                result = m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            finally
            {
                running = was;
            }
            // Any message that returns an IEnumerator is started as a coroutine here, Awake and
            // Update included, whereas Unity does not run Awake or Update as coroutines.
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            return result;
        }

        internal static void Destroy(Object o, float t)
        {
            if ((object)o == null) return;
            toDestroy.Add(new KeyValuePair<float, Object>(time + t, o));
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (GameObject g in Hierarchy(go).Reverse().ToList())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                foreach (Coroutine co in mb.coroutines) co.done = true;
                // Only OnDestroy is called here, whereas Unity first calls OnDisable on an enabled
                // behaviour of an active object it destroys.
                if (!toAwake.Contains(c)) Call(c, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        /// <summary>Copies an object with its children and its components' field values.</summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            string was = building;
            building = SceneForNewObject();
            GameObject copy = CopyTree(src, map);
            building = was;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            foreach (GameObject cg in Hierarchy(copy))
                foreach (Component cc in cg.components)
                    if (!(cc is Transform)) ComponentAdded(cc);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name);
            copy.name = src.name + (map.Count == 0 ? "(Clone)" : "");
            copy.tag = src.tag;
            copy.SetActive(src.activeSelf);
            // Only local position and scale are carried over, so rotation is not copied, whereas
            // Unity's Instantiate keeps it.
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localScale = src.transform.localScale;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                if (child.destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field, private and non-serialized ones included, is copied
                    // except started, coroutines and readonly fields, whereas Unity's Instantiate
                    // copies only serialized fields and leaves the rest at their defaults.
                    if (f.Name == "started" || f.Name == "coroutines" || f.IsInitOnly) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    f.SetValue(to, v);
                }
            }
        }

        /// <summary>
        /// Scene composition: the scene being built holds no object of this name, so while it is loaded
        /// Find answers null for the name (as the engine does) instead of creating an empty object.
        /// </summary>
        public static void Absent(string name) { absent[name] = building; }

        /// <summary>Finds an object by name or path; one nothing holds is created empty.</summary>
        internal static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            var live = LiveObjects().Where(x => x.scene == "" || scenes.Contains(x.scene) || x.scene == DontDestroyScene).ToList();
            // Falls back to inactive objects, and further down creates an empty object when
            // nothing matches, whereas Unity's GameObject.Find looks only at active objects and
            // returns null when none is found.
            GameObject found = FindIn(live, parts, true) ?? FindIn(live, parts, false);
            if (found != null) return found;
            string absentIn;
            if (absent.TryGetValue(path, out absentIn) && scenes.Contains(absentIn)) return null;
            GameObject parent = parts.Length > 1 ? Find(string.Join("/", parts.Take(parts.Length - 1))) : null;
            string was = building;
            building = SceneForNewObject();
            GameObject created = new GameObject(parts[parts.Length - 1]);
            building = was;
            if (parent != null) created.transform.SetParent(parent.transform, false);
            return created;
        }

        static GameObject FindIn(List<GameObject> live, string[] parts, bool activeOnly)
        {
            foreach (GameObject g in live)
            {
                if (g.name != parts[parts.Length - 1] || (activeOnly && !g.activeInHierarchy)) continue;
                Transform t = g.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.gameObject.name == parts[i];
                }
                if (match) return g;
            }
            return null;
        }

        // ---- scenes ----

        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads[name] = op;
            loadOrder.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
            return op;
        }

        static void ProcessLoads()
        {
            foreach (var load in loadOrder.ToList())
            {
                AsyncOperation op = pendingLoads[load.Key];
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    continue;
                }
                loadOrder.Remove(load);
                pendingLoads.Remove(load.Key);
                BuildScene(load.Key, load.Value);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadNow(string name, LoadSceneMode mode)
        {
            BuildScene(name, mode);
        }

        static void BuildScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (string s in scenes.ToList()) Unload(s);
                activeScene = name;
            }
            else if (scenes.Contains(name)) Unload(name);
            scenes.Add(name);
            building = name;
            try
            {
                SceneBuilder?.Invoke(name);
            }
            finally
            {
                building = null;
            }
            AwakePending();
        }

        internal static void Unload(string name)
        {
            foreach (GameObject g in objects.Where(x => x.scene == name && x.transform.parent == null).ToList()) DestroyNow(g);
            scenes.Remove(name);
        }
    }
}
