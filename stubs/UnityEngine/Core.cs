// Stand-in for the Unity engine (not Unity's code): objects, components, the hierarchy and
// Instantiate/Destroy with Unity's "== null" for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models objects, components and the hierarchy in memory: every parentless, non-asset
    /// GameObject is listed in Player.roots, Awake runs when a script first finds itself active,
    /// and Destroy only queues the object for Player to remove.
    /// </summary>
    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Unlike Unity, only a GameObject or Component can be copied (a Material, for one, throws
        /// here), and script fields are copied shallowly, so lists and arrays stay shared with the
        /// original and non-serialized fields keep their values.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool deferred = Player.deferAwake;
            Player.deferAwake = true;
            GameObject copy = source.CloneTree(map);
            copy.name = source.name + "(Clone)";
            foreach (object o in map.Values)
                if (o is Component) FixReferences(o, map);
            Player.deferAwake = deferred;
            copy.AwakeTree();
            return (Object)map[original];
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Points the copy's references to objects inside the copied hierarchy at their copies.</summary>
        static void FixReferences(object component, Dictionary<object, object> map)
        {
            // Only fields holding an Object directly are remapped; references inside lists or
            // arrays still point at the original hierarchy, unlike Unity.
            for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(component);
                    if (value is Object && map.ContainsKey(value)) f.SetValue(component, map[value]);
                }
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Player.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// A plain field here; Unity sends OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled = true;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        internal Component Clone() { return (Component)MemberwiseClone(); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            gameObject.components.Remove(this);
            // Unity sends OnDisable to an enabled, active script before OnDestroy; only OnDestroy
            // is sent here.
            if (this is MonoBehaviour && ((MonoBehaviour)this).awoken) Player.Call(this, "OnDestroy");
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset = Player.buildingAsset;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            transform.name = name;
            this.components.Add(transform);
            if (!isAsset) Player.roots.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only Awake on scripts not yet awoken runs; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            AwakeTree();
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour) AwakeOne((MonoBehaviour)c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        /// <summary>
        /// Unlike Unity's default, components on inactive objects are found too.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>Calls the method on every script of this object; logs an error if none has it.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && Player.Call(c, methodName)) received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        void AwakeOne(MonoBehaviour b)
        {
            if (!b.awoken && !isAsset && !Player.deferAwake && activeInHierarchy)
            {
                b.awoken = true;
                Player.Call(b, "Awake");
            }
        }

        internal void AwakeTree()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) AwakeOne((MonoBehaviour)c);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.AwakeTree();
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name, transform.GetType());
            map[this] = copy;
            map[transform] = copy.transform;
            copy.activeSelf = activeSelf;
            copy.layer = layer;
            copy.tag = tag;
            copy.transform.CopyLocal(transform);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component cc = c.Clone();
                cc.gameObject = copy;
                if (cc is MonoBehaviour) ((MonoBehaviour)cc).Reset();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
                if (!(c is Transform)) c.DestroyNow();
            destroyed = true;
            transform.destroyed = true;
            transform.SetParent(null, false);
            Player.roots.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyLocal(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }

        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                Vector3 local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        /// <summary>
        /// Multiplies scales per axis and ignores rotations between levels, so under a rotated
        /// parent with non-uniform scale this and position can differ from Unity.
        /// </summary>
        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent != null) parent.children.Remove(this);
            else Player.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset && !destroyed) Player.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            gameObject.AwakeTree();
        }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }

    /// <summary>A UI transform; anchoredPosition is the local position's x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Unity measures anchoredPosition from the anchors; it equals the local position only when
        /// the anchors meet at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void Reset() { awoken = false; started = false; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            if (Player.Step(c)) Player.coroutines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, delegate
            {
                if (this) Player.Call(this, methodName);
            }));
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>A running coroutine: nested enumerators run as one, and each yield says when it goes on.</summary>
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float resumeAt;
        int yieldedFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs to the next yield; false once finished.</summary>
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                    continue;
                }
                waiting = top.Current;
                yieldedFrame = Time.frameCount;
                if (waiting is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waiting).seconds;
                return true;
            }
            done = true;
            return false;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || yieldedFrame == Time.frameCount) return false;
            if (waiting is WaitForSeconds) return Time.time >= resumeAt;
            if (waiting is AsyncOperation) return ((AsyncOperation)waiting).isDone;
            if (waiting is Coroutine) return ((Coroutine)waiting).done;
            return true;
        }
    }
}
