// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// Unity is not on this machine. Only the members the game calls, with Unity's names and meanings.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a && !b) || (a && ReferenceEquals(a, b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other && this == other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Clones the GameObject and its children, active state and all; the clone has no parent.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = src.CloneTree(null);
            clone.name = src.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (clone.activeSelf) clone.Activate(true);
            if (original is GameObject) return (T)(Object)clone;
            return (T)(Object)clone.components[src.components.IndexOf((Component)(Object)original)];
        }

        // At the frame's end, or after t seconds.
        public static void Destroy(Object obj, float t = 0) {
            if (obj) PlayerLoop.destroyQueue.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive when another scene is
        /// loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name) {
            return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour b) b.Activate(true);
            return c;
        }

        public T GetComponent<T>() where T : class {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value) {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != was) Activate(value);
        }

        // Awake (once) and OnEnable on activation, OnDisable on deactivation, for this object and its active children.
        internal void Activate(bool on) {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Activate(on);
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        /// <summary>
        /// A component without the method is skipped silently here. With Unity's default
        /// RequireReceiver option, an error is logged when no component takes the message.
        /// </summary>
        public void SendMessage(string methodName, object value) {
            foreach (var c in components.ToList()) MonoBehaviour.Send(c, methodName, value);
        }

        internal GameObject CloneTree(Transform parent) {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            clone.transform.parent = parent;
            if (parent != null) parent.children.Add(clone.transform);
            Transform t = clone.transform;
            t.localPosition = transform.localPosition;
            t.localRotation = transform.localRotation;
            t.localScale = transform.localScale;
            foreach (var c in components.Skip(1)) clone.components.Add(c.CloneFor(clone));
            foreach (var child in transform.children) child.gameObject.CloneTree(t);
            return clone;
        }

        // Messages first (parent before children), so OnDestroy still sees a whole scene; then marked destroyed.
        internal void DestroyNow() {
            if (destroyed) return;
            foreach (var c in components.ToList()) c.DestroyNow();
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            destroyed = true;
            PlayerLoop.objects.Remove(this);
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        // Self, then children, active or not.
        public T GetComponentInChildren<T>() where T : class {
            // Unity's default GetComponentInChildren skips inactive objects, so a component on an
            // inactive child can be returned here where Unity would give null.
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal virtual Component CloneFor(GameObject owner) {
            // This is a shallow copy. Fields pointing at other objects or components of the same
            // tree still point at the original's, and arrays and lists are shared. Unity's
            // Instantiate copies them and redirects references inside the cloned tree to the
            // clone.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }

        internal virtual void DestroyNow() {
            destroyed = true;
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        internal bool awoken, started;
        internal List<(string method, double time, float repeat)> invokes = new List<(string, double, float)>();

        // Calls the message by name, private too; looked up once per type.
        internal static void Send(Component c, string message, object value = null) {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal void Activate(bool on) {
            if (on && !awoken) { awoken = true; Send(this, "Awake"); }
            if (enabled && !destroyed) Send(this, on ? "OnEnable" : "OnDisable");
        }

        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.time + time, 0)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            invokes.Add((methodName, Time.time + time, repeatRate));
        }

        internal void RunInvokes() {
            for (int i = 0; i < invokes.Count && !destroyed; i++) {
                var inv = invokes[i];
                if (inv.time > Time.time + 1e-4) continue;
                if (inv.repeat > 0) invokes[i] = (inv.method, inv.time + inv.repeat, inv.repeat);
                else invokes.RemoveAt(i--);
                Send(this, inv.method);
            }
        }

        internal override Component CloneFor(GameObject owner) {
            var c = (MonoBehaviour)base.CloneFor(owner);
            c.awoken = c.started = false;
            c.invokes = new List<(string, double, float)>();
            return c;
        }

        internal override void DestroyNow() {
            if (destroyed) return;
            if (gameObject.activeInHierarchy && enabled) Send(this, "OnDisable");
            Send(this, "OnDestroy");
            base.DestroyNow();
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position {
            get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        Vector3 lossyScale {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4(position, rotation, lossyScale); } }

        // Keeps the world position and rotation, as Unity's SetParent does.
        public void SetParent(Transform p) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }
}
