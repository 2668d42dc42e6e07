// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Plain C#: objects live in scenes kept by Engine (Engine.cs); lifecycle
// messages (Awake, Start, Update, OnDestroy, ...) are called by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.scene = Engine.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent); }

        /// <summary>
        /// The rotation argument is ignored here, as in the two overloads below that also take one;
        /// Unity gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Instantiate(original, null);
            Engine.TransformOf(copy).position = position;
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Engine.Instantiate(original, parent);
            Engine.TransformOf(copy).position = position;
            return copy;
        }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Engine.Instantiate(original, null);
            Engine.TransformOf(copy).position = position;
            return copy;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToList();
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool awakeDone;
        bool active = true;
        Transform trans;

        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag is set that
        /// is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene = Engine.SceneForNewObject();
            trans = new Transform();
            trans.gameObject = this;
            components.Add(trans);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return trans; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.ActiveChanged(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component c = components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
            // When nothing matches and the type counts as an engine type, this stub adds such a
            // component and returns it; Unity's GetComponent returns null and never adds one.
            if (c == null && Engine.IsEngineType(type)) c = AddComponent(type);
            return c;
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(x => x.GetType().Name == type && !x.destroyed);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        /// <summary>
        /// The includeInactive flag is ignored in this stub; Unity also searches inactive children
        /// when it is true.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentInChildren<T>(); }

        public Component GetComponentInChildren(Type type)
        {
            Component c = Engine.Hierarchy(this).SelectMany(g => g.components)
                .FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
            return c ?? GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return (T[])(object)GetComponentsInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(x => type.IsInstanceOfType(x) && !x.destroyed).ToList();
            // A search for an engine type that finds nothing adds a component here and returns it,
            // whereas Unity returns an empty array.
            if (found.Count == 0 && Engine.IsEngineType(type)) found.Add(AddComponent(type));
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Component[])arr;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                Component c = t.gameObject.components.FirstOrDefault(x => x is T && !x.destroyed);
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour) Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name) { return Engine.Find(name); }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.LiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string t) { return gameObject.tag == t; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public Component GetComponent(string type) { return gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines) if (co.Holds(routine)) co.done = true;
        }

        public void StopAllCoroutines() { foreach (Coroutine co in coroutines) co.done = true; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;

        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// These rotation and Euler-angle fields are independent and never update one another or
        /// the position; in Unity they are all views of one rotation kept in sync.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 eulerAngles;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
                Engine.MoveToScene(gameObject, p.gameObject.scene);
            }
            if (worldPositionStays) position = world;
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public int childCount { get { return children.Count(c => !c.destroyed); } }

        public Transform GetChild(int index) { return children.Where(c => !c.destroyed).ElementAt(index); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Vector3 position
        {
            // World position here is only the parent's position plus the local offset, ignoring
            // parent rotation and scale, which Unity applies.
            get { return parentT == null ? localPos : parentT.position + localPos; }
            set { localPos = parentT == null ? value : value - parentT.position; }
        }

        /// <summary>
        /// Returns only this transform's own local scale; Unity's lossyScale also multiplies in the
        /// scales of all parents.
        /// </summary>
        public Vector3 lossyScale { get { return localScale; } }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                cur = cur.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (cur == null) return null;
            }
            return cur;
        }

        public Transform FindChild(string path) { return Find(path); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
            return false;
        }

        /// <summary>
        /// Both sibling-order calls do nothing in this stub; Unity moves the transform to the end
        /// or the start of its parent's child list.
        /// </summary>
        public void SetAsLastSibling() { }

        public void SetAsFirstSibling() { }

        /// <summary>
        /// Adds to the local position along unrotated axes; Unity's Translate with one argument
        /// moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 v) { localPos = localPos + v; }

        /// <summary>
        /// Both Rotate overloads do nothing here; Unity turns the transform by the given Euler
        /// angles.
        /// </summary>
        public void Rotate(Vector3 v) { }

        public void Rotate(float x, float y, float z) { }

        public IEnumerator GetEnumerator() { return children.Where(c => !c.destroyed).ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        /// <summary>
        /// The rect always starts at zero and takes its size only from sizeDelta; Unity places it
        /// at minus the pivot times the size and sizes it from the anchors and the parent too.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }

        internal bool Ready()
        {
            switch (waitingFor)
            {
                case WaitForSeconds w: return Engine.time >= w.until;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stack.Clear();
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    stack.Push(inner);
                    continue;
                }
                if (y is WaitForSeconds w) w.until = Engine.time + w.seconds;
                waitingFor = y;
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
