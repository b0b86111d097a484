// A stand-in for the Unity engine, not Unity: the scene and the frame that Unity's player loop would run, for a host to step.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<GameObject, float> dying = new Dictionary<GameObject, float>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        // A prefab: an object outside the scene, that only Instantiate brings in.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // One frame, in Unity's order: Start, trigger messages, Update, animators, coroutines, invokes, due destroys, then a scene load.
        public static void Step(float seconds) {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = live<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours) {
                if (!b.started && runs(b)) {
                    b.started = true;
                    send(b, "Start");
                }
            }
            triggers();
            foreach (MonoBehaviour b in behaviours) {
                if (runs(b)) send(b, "Update");
            }
            foreach (Animator a in live<Animator>()) a.advance();
            foreach (Coroutine c in coroutines.ToList()) {
                if (c.owner.destroyed) coroutines.Remove(c);
                else if (coroutines.Contains(c) && c.frame < frame && Time.time >= c.resume_at) resume(c);
            }
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList()) {
                invokes.Remove(i);
                if (!i.owner.destroyed) send(i.owner, i.method);
            }
            foreach (var d in dying.Where(d => d.Value <= Time.time).ToList()) {
                dying.Remove(d.Key);
                kill(d.Key);
            }
            if (SceneManager.pending >= 0) load();
        }

        internal static IEnumerable<GameObject> tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => tree(c.gameObject)));

        internal static List<GameObject> scene() => roots.ToList().SelectMany(tree).ToList();

        internal static List<T> live<T>() => scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static bool runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Unity's messages are found by name, private or not; an exception is logged and the frame goes on.
        static void send(Component c, string message, params object[] args) {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                m?.Invoke(c, args);
            } catch (TargetInvocationException e) {
                // Unity reports such an exception as an error through Debug.LogException; this
                // stub passes it to Debug.Log.
                Debug.Log(e.InnerException);
            }
        }

        internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine) {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            resume(c);
            return c;
        }

        static void resume(Coroutine c) {
            bool more;
            try {
                more = c.routine.MoveNext();
            } catch (System.Exception e) {
                Debug.Log(e);
                more = false;
            }
            if (!more) {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.resume_at = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0f);
        }

        internal static void stop_coroutines(GameObject g) {
            List<GameObject> stopped = tree(g).ToList();
            coroutines.RemoveAll(c => stopped.Contains(c.owner.gameObject));
        }

        internal static void invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        // The first due time wins.
        internal static void Destroy(GameObject g, float delay) {
            float due = Time.time + delay;
            if (!dying.TryGetValue(g, out float at) || due < at) dying[g] = due;
        }

        static void kill(GameObject g) {
            foreach (GameObject x in tree(g)) x.dead = true;
            if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
        }

        // OnTriggerEnter2D goes to both objects when two enabled colliders, one of them a trigger, begin to overlap.
        static void triggers() {
            List<Collider2D> colliders = live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, no Rigidbody2D is needed: any two enabled, overlapping
                    // colliders on different objects, one of them a trigger, send the message.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.overlaps(b)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now) {
                if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) send(m, "OnTriggerEnter2D", b);
                foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) send(m, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        // A load clears the scene and builds the new one; time scale and PlayerPrefs stay.
        static void load() {
            foreach (GameObject g in scene()) g.dead = true;
            roots.Clear();
            dying.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = -1;
            SceneManager.scenes[SceneManager.active]();
        }
    }
}
