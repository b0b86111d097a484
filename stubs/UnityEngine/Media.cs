// A stand-in for the Unity engine, not Unity: animators that only keep their current state, audio that is only logged, UI text, pointer events and scene loading.
namespace UnityEngine {
    // A played state lasts a second, then the animator has no state, as a controller returns to its entry.
    public class Animator : Behaviour {
        string state;
        float left;

        public void Play(string stateName) {
            if (stateName == state) return;
            state = stateName;
            left = 1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        internal void advance() {
            left -= Time.deltaTime;
            if (left <= 0f) state = null;
        }
    }

    public struct AnimatorStateInfo {
        readonly string state;

        internal AnimatorStateInfo(string state) {
            this.state = state;
        }

        public bool IsName(string name) => state == name;
    }

    // A blank clip a second long.
    public class AudioClip : Object {
        public float length => 1f;
    }

    // Nothing is heard: a played clip's name goes to the log.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        float playing_until;

        public bool isPlaying => Time.time < playing_until;

        public void Play() {
            playing_until = Time.time + clip.length;
            Debug.Log("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip.name);
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData { }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
    }

    // The host gives the code that builds each scene, by build index; a load happens at the end of the frame.
    public static class SceneManager {
        public static System.Action[] scenes;
        internal static int active;
        internal static int pending = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
