// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform as a real object tree. Unity itself (the engine loop, scenes) is not
// rebuilt: the host's part creates the objects and calls the engine messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Every live GameObject, so that Find and FindObjectsOfType see what the scene holds.
        internal static readonly List<GameObject> Live = new List<GameObject>();
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, while Unity's Object.ToString adds the type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString() => name;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FrameEnded().Where(g => g.activeInHierarchy)
            .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>())
            .ToArray();

        // As in Unity, a child object is destroyed at the end of the frame: it stays in the tree, so a
        // loop over childCount can destroy every child; the next tree query or Instantiate ends the frame.
        static readonly List<Object> Doomed = new List<Object>();
        /// <summary>
        /// Only a child GameObject waits for the end of the frame here. A root GameObject, or any
        /// component, is destroyed at once, while Unity defers every Destroy call until after the
        /// current frame's updates.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject g && g.transform.parent != null) { if (!Doomed.Contains(g)) Doomed.Add(g); } else DestroyImmediate(obj); }
        internal static void EndFrame() { var d = Doomed.ToArray(); Doomed.Clear(); foreach (var o in d) o.OnDestroyObject(); }
        // The live objects once the frame's pending destroys are done.
        internal static List<GameObject> FrameEnded() { EndFrame(); return Live.ToList(); }
        public static void DestroyImmediate(Object obj) { if (!ReferenceEquals(obj, null)) obj.OnDestroyObject(); }
        internal virtual void OnDestroyObject() { destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            EndFrame();
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component comes back as the same
            // instance rather than a copy, unlike Unity, which clones such objects too.
            if (go == null) return original;
            var map = new Dictionary<object, object>();
            var copy = go.CopyTree(map);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.name = go.name + "(Clone)";
            foreach (var c in copy.GetComponentsInChildren<Component>(true)) c.RemapReferences(map);
            foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>()) b.awoken = false;
            copy.AwakeAll();
            return original is Component oc ? (Object)map[oc] : copy;
        }

        internal static Object MemberwiseCopy(Object o) => (Object)o.MemberwiseClone();
    }


    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Attach(new RectTransform());
            Live.Add(this);
            foreach (var t in types) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            _active = value;
            // Only Awake is sent here. Unity also sends OnEnable and OnDisable when the object's
            // active state in the hierarchy changes.
            if (!was && activeInHierarchy) AwakeAll();
        }

        // As in Unity, a behaviour wakes the first time its object is active in the hierarchy.
        internal void AwakeAll() { foreach (var b in GetComponentsInChildren<MonoBehaviour>()) b.AwakeOnce(); }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // A behaviour added to an active object gets Awake only. Unity also sends OnEnable to
            // an enabled behaviour.
            if (activeInHierarchy) (c as MonoBehaviour)?.AwakeOnce();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            EndFrame();
            if (!includeInactive && !activeInHierarchy) return new T[0];
            var list = new List<T>(GetComponents<T>());
            foreach (var child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public static GameObject Find(string name) =>
            FrameEnded().Where(g => g.activeInHierarchy && g.transform.parent == null).Select(g => g.name == name ? g.transform : g.transform.Find(name))
                .FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject
            ?? Live.FirstOrDefault(g => g.activeInHierarchy && g.name == name);


        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { _active = _active, tag = tag };
            map[this] = copy;
            var rt = (RectTransform)copy.transform;
            ((RectTransform)transform).CopyValuesTo(rt);
            map[transform] = rt;
            foreach (var c in components.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // the copy shares any list, array or other reference-type value with the original.
                // Unity copies only serialized fields and gives the clone its own serialized lists
                // and arrays.
                var cc = (Component)MemberwiseCopy(c);
                cc.gameObject = copy;
                cc.OnCopied();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children.ToList()) child.gameObject.CopyTree(map).transform.SetParent(rt, false);
            return copy;
        }

        internal override void OnDestroyObject()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.OnDestroyObject();
            transform.SetParent(null);
            foreach (var c in components.Skip(1).ToList()) c.OnDestroyObject();
            Live.Remove(this);
            base.OnDestroyObject();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual void OnCopied() { }

        // After a copy, fields that pointed into the original tree point into the copy, as Unity does.
        internal void RemapReferences(Dictionary<object, object> map)
        {
            for (var t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(this);
                    // Only fields that hold a mapped object directly are redirected into the copy.
                    // References held inside lists or arrays still point into the original tree,
                    // while Unity remaps those too.
                    if (v != null && map.TryGetValue(v, out var nv)) f.SetValue(this, nv);
                }
        }

        internal override void OnDestroyObject()
        {
            if (destroyed) return;
            (this as MonoBehaviour)?.SendMessageIfExists("OnDestroy");
            gameObject?.components.Remove(this);
            base.OnDestroyObject();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal void AwakeOnce() { if (awoken) return; awoken = true; SendMessageIfExists("Awake"); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Run(routine);
            return new Coroutine();
        }

        // Steps the coroutine to its end on the calling thread; nested routines run in place.
        static void Run(IEnumerator routine)
        {
            while (routine.MoveNext())
                if (routine.Current is IEnumerator inner) Run(inner);
        }

        internal void SendMessageIfExists(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);

    }


    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetSiblingIndex(int i) { if (_parent == null) return; _parent.children.Remove(this); _parent.children.Insert(Math.Min(i, _parent.children.Count), this); }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform Find(string path)
        {
            EndFrame();
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? localScale : Mul(_parent.lossyScale, localScale);
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Mul(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    // Every GameObject here carries a RectTransform as its transform, so UI and plain objects share one tree.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);

        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                return new Vector2(pr.x + pr.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x),
                    pr.y + pr.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set { var a = AnchorReference; localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                var size = new Vector2(pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Scale(sizeDelta, pivot);
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Scale(offset, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Scale(offset, pivot);
            }
        }


        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }

        internal void CopyValuesTo(RectTransform t)
        {
            t.anchorMin = anchorMin; t.anchorMax = anchorMax; t.pivot = pivot; t.sizeDelta = sizeDelta;
            t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
        }

        static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }
}
