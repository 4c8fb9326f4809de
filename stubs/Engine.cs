// Stand-in for the rest of UnityEngine that the scripts call: time, input, screen, logging,
// quitting, cameras, colliders, particles, audio, assets, gizmos and the inspector attributes.
// No device and no renderer: these only hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { A, D, Escape }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = held, before = held;
        internal static List<float> touches = new List<float>();

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => new Touch { position = new Vector2(touches[index], 0) };
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 here, whereas Unity reports the real screen width in pixels.
        /// </summary>
        public static int width = 1080;
    }

    // Logs go to standard error, so the host's standard output stays readable.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Camera : Component
    {
        // The first active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() is Camera camera)
                        return camera;
                return null;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    // A world-aligned box from the transform's position and scale; rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 Centre => transform.position + Vector3.Scale(center, transform.localScale);
        Vector3 Extent => Vector3.Scale(size, transform.localScale);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = Centre - other.Centre;
            Vector3 reach = (Extent + other.Extent) / 2;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Stays true once played; in Unity it turns false when a non-looping system has finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Stays true until Stop, whereas in Unity it turns false when a non-looping clip ends;
        /// Unity also clamps volume to 0..1, which this stub does not.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ScriptableObject : Object
    {
    }

    public class Material : Object
    {
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
