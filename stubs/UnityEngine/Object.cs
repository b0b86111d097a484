// A stand-in for the Unity engine, not Unity: objects with Unity's null, game objects, components and their hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        internal virtual bool destroyed => false;

        // Unity's null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            if (a is null || a.destroyed) return b is null || b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Takes only a GameObject, unlike Unity's Destroy, which also takes a component or an
        /// asset.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.Destroy(obj, t);

        // Clones the object with its components and children into the scene; fields that pointed inside the original point at the clone's own parts.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var clones = new Dictionary<Object, Object>();
            // The clone and its children keep the original names, unlike Unity, which adds
            // "(Clone)" to the new root's name.
            GameObject clone = original.clone(clones);
            foreach (Component c in clones.Values.OfType<Component>()) {
                for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.GetValue(c) is Object o && clones.TryGetValue(o, out Object own)) {
                            f.SetValue(c, own);
                        }
                    }
                }
            }
            // No Awake or OnEnable is sent here, unlike Unity, which calls Awake on the clone's
            // active scripts before Instantiate returns; the rotation argument is ignored.
            Engine.roots.Add(clone);
            clone.transform.position = position;
            return clone;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool dead;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool in_scene) {
            this.name = name;
            transform = AddComponent<Transform>();
            if (in_scene) Engine.roots.Add(this);
        }

        internal override bool destroyed => dead;

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            active = value;
            if (!value) Engine.stop_coroutines(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type) {
            var c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal GameObject clone(Dictionary<Object, Object> clones) {
            var clone = new GameObject(name, false) { tag = tag, active = active };
            clones[this] = clone;
            clones[transform] = clone.transform;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1)) {
                // Every field is copied shallowly, private ones too, unlike Unity, which copies
                // only serialized fields and gives the clone its own copies of serialized arrays.
                var copy = (Component)c.copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
                clones[c] = copy;
            }
            foreach (Transform child in transform.children) {
                Transform copy = child.gameObject.clone(clones).transform;
                copy.parent_transform = clone.transform;
                clone.transform.children.Add(copy);
            }
            return clone;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool destroyed => gameObject.dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.start_coroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.invoke(this, methodName, time);
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resume_at;
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    // Only translation and scale: a child's position follows its parent's position and scale.
    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale => parent_transform is null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale);

        public Vector3 position {
            get => parent_transform is null ? localPosition : parent_transform.position + Vector3.Scale(parent_transform.lossyScale, localPosition);
            set {
                if (parent_transform is null) {
                    localPosition = value;
                } else {
                    Vector3 offset = value - parent_transform.position, scale = parent_transform.lossyScale;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        // As in Unity, the world position stays.
        public Transform parent {
            get => parent_transform;
            set {
                Vector3 world = position;
                if (parent_transform is null) Engine.roots.Remove(gameObject); else parent_transform.children.Remove(this);
                parent_transform = value;
                if (value is null) Engine.roots.Add(gameObject); else value.children.Add(this);
                position = world;
            }
        }

        public void Translate(Vector3 translation) {
            position = position + translation;
        }
    }
}
