// A stand-in for the Unity engine, not Unity: vectors, time, randomness, the log, the application and saved preferences.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 down => new Vector2(0f, -1f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) {
            Vector2 way = target - current;
            float length = way.magnitude;
            return length <= maxDistanceDelta || length == 0f ? target : current + way * (maxDistanceDelta / length);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        // A critically damped spring towards the target over this frame's time.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
            // Unity clamps smoothTime to at least 0.0001 and approximates the exponential, but
            // here a smoothTime of zero divides by zero, and no maxSpeed limit applies.
            float omega = 2f / smoothTime, dt = Time.deltaTime, decay = (float)Math.Exp(-omega * dt);
            Vector3 offset = current - target;
            Vector3 pull = currentVelocity + offset * omega;
            currentVelocity = (currentVelocity - pull * (omega * dt)) * decay;
            return target + (offset + pull * dt) * decay;
        }
    }

    public struct Quaternion {
        public static Quaternion identity => default;
    }

    public static class Time {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// System.Random.Next throws when minInclusive exceeds maxExclusive, which Unity's Range
        /// does not.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug {
        // To standard error, so that a host's own output stays readable.
        public static void Log(object message) {
            Console.Error.WriteLine(message);
            Application.log(message?.ToString());
        }
    }

    public static class Application {
        public static event Action<string> logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the process goes on, whereas a Unity player then closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void log(string message) => logMessageReceived?.Invoke(message);
    }

    // Kept in memory, across scene loads.
    public static class PlayerPrefs {
        /// <summary>
        /// Lost when the process ends, whereas Unity keeps them on disk between runs.
        /// </summary>
        static readonly Dictionary<string, int> saved = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => saved.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => saved[key] = value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
