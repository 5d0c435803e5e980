// Stand-in for Unity's built-in components and services: physics state without simulation (the
// host reports contacts), camera, renderers kept to be read, time, input fed by the host, screen,
// saved values, logging and WWW requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum ForceMode { Impulse = 1 }

    /// <summary>Keeps its state; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Every mode acts as an impulse, and a kinematic body still gains velocity. Unity applies
        /// the mode and leaves kinematic bodies unmoved.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        internal Collision(Collider other) { collider = other; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) ignored.Add((a, b));
            else ignored.Remove((a, b));
        }

        /// <summary>The host reports that collider a entered trigger b (or b entered a).</summary>
        public static void ReportTrigger(Collider a, Collider b) => Contact(a, b, "OnTriggerEnter", b, a);

        /// <summary>The host reports that colliders a and b hit each other.</summary>
        public static void ReportCollision(Collider a, Collider b) => Contact(a, b, "OnCollisionEnter", new Collision(b), new Collision(a));

        static void Contact(Collider a, Collider b, string message, object toA, object toB)
        {
            if (!a.enabled || !b.enabled || a.destroyed || b.destroyed || !a.gameObject.activeInHierarchy
                || !b.gameObject.activeInHierarchy || ignored.Contains((a, b)) || ignored.Contains((b, a)))
                return;
            Host.SendToObject(a.gameObject, message, toA);
            Host.SendToObject(b.gameObject, message, toB);
        }
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToLayer(string layerName) => names.IndexOf(layerName);

        /// <summary>The project's layer table; returns the layer's number.</summary>
        public static int AddLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return NameToLayer(layerName);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first camera on an active object tagged MainCamera.</summary>
        public static Camera main => (Camera)Host.Live().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public float startSpeed;
    }

    public static class Time
    {
        internal const float fixedFrame = 1f / 60f;
        public static float timeScale = 1;
        /// <summary>
        /// A frame always lasts a sixtieth of a second times timeScale, whereas Unity measures each
        /// frame's real time.
        /// </summary>
        public static float deltaTime => fixedFrame * timeScale;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The host sets the pointer and the touches for the next frame.</summary>
    public static class Input
    {
        static bool button, lastButton;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        /// <summary>
        /// The button number is ignored, so all buttons share one state; Unity tracks each button
        /// apart.
        /// </summary>
        public static bool GetMouseButton(int b) => button;
        public static bool GetMouseButtonDown(int b) => button && !lastButton;
        public static bool GetMouseButtonUp(int b) => !button && lastButton;

        public static void SetMouse(bool pressed, Vector3 position)
        {
            button = pressed;
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            lastButton = button;
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The width is fixed here; Unity reports the real screen's width.
        /// </summary>
        public static int width = 1080;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only for the run, and only ints are kept. Unity's PlayerPrefs keeps them on
        /// the device.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>A GET of an http or file URL; the coroutine that yields it goes on once it has ended.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; } = "";
        public string error { get; }

        /// <summary>
        /// The request completes inside the constructor and blocks the caller, whereas Unity's WWW
        /// downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    text = File.ReadAllText(uri.LocalPath);
                    return;
                }
                using HttpResponseMessage reply = client.GetAsync(uri).GetAwaiter().GetResult();
                if (!reply.IsSuccessStatusCode)
                    error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                else
                    text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
