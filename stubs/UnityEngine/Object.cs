// Stand-in for Unity: objects, game objects, components and transforms, with only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string ownName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : ownName; }
            set { if (this is Component c) c.gameObject.name = value; else ownName = value; }
        }

        internal virtual bool Gone => destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Gone, bNull = (object)b == null || b.Gone;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        // Takes effect at the end of the frame.
        public static void Destroy(Object o) => Engine.destroying.Add(o);

        /// <summary>
        /// This stub marks the root of any object it is given; Unity acts only on root objects and
        /// warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.Root.gameObject.kept = true;

        /// <summary>
        /// Only a GameObject can be copied here, since any other Object fails the cast, and the
        /// rotation argument is ignored. Unity clones components too and applies the rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            if (!Engine.building) Engine.AwakeDue();
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.angle = original.transform.angle;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // This is a shallow copy: fields that point into the copied hierarchy still point
                // at the original's objects, whereas Unity redirects them to the copy.
                Component copied = (Component)c.MemberwiseClone();
                copied.gameObject = copy;
                copied.awoken = copied.started = false;
                copy.components.Add(copied);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // Sees active objects only.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>
        /// Inactive children are searched too, while Unity skips them by default.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.building && activeInHierarchy && Engine.objects.Contains(this)) Engine.Awake(c);
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string method, object arg = null)
        {
            if (!components.ToArray().Aggregate(false, (found, c) => Engine.Call(c, method, arg) | found))
                Debug.Log("SendMessage " + method + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class MonoBehaviour : Component
    {
    }

    // Position, rotation about z and scale; a child follows its parent's.
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Setting it keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            // Only the world position is kept; Unity also keeps world rotation and scale.
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;
        private float WorldAngle => angle + (parentTransform == null ? 0 : parentTransform.WorldAngle);

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                return parentTransform.position + Turn(Vector3.Scale(parentTransform.lossyScale, localPosition), parentTransform.WorldAngle);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 local = Turn(value - parentTransform.position, -parentTransform.WorldAngle), s = parentTransform.lossyScale;
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public void Rotate(Vector3 eulers) => angle += eulers.z;

        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            position = point + Turn(position - point, degrees * axis.z);
            angle += degrees * axis.z;
        }

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        // The axis-aligned bounds of a box of this local size, scaled and turned with the transform.
        internal Bounds Box(Vector2 size)
        {
            Vector3 s = lossyScale;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            double r = WorldAngle * Math.PI / 180;
            float c = Math.Abs((float)Math.Cos(r)), n = Math.Abs((float)Math.Sin(r));
            return new Bounds(position, new Vector3(c * w + n * h, n * w + c * h, 0));
        }
    }
}
