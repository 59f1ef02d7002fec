// Stand-in of Unity's built-in components and services (colliders, camera, audio, input, time), for
// running the game's scripts here. Not Unity's code: no physics beyond trigger contacts, no rendering, no sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The shape as a rounded box: half width, half height and corner radius, before scaling.
        internal abstract Vector3 Shape();

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = Scaled(), b = other.Scaled(), p = transform.position, q = other.transform.position;
            float dx = MathF.Max(MathF.Abs(p.x - q.x) - a.x - b.x, 0), dy = MathF.Max(MathF.Abs(p.y - q.y) - a.y - b.y, 0);
            return dx * dx + dy * dy <= (a.z + b.z) * (a.z + b.z);
        }

        Vector3 Scaled()
        {
            Vector3 s = transform.lossyScale, shape = Shape();
            float sx = MathF.Abs(s.x), sy = MathF.Abs(s.y);
            return new Vector3(shape.x * sx, shape.y * sy, shape.z * MathF.Max(sx, sy));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector3 Shape() => new Vector3(size.x / 2, size.y / 2, 0);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector3 Shape() => new Vector3(0, 0, radius);
    }

    // Upright, as the player's.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector3 Shape() => new Vector3(0, MathF.Max(size.y - size.x, 0) / 2, size.x / 2);
    }

    public class Rigidbody2D : Component { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        public HashSet<string> triggers { get; } = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    // A named blank placeholder.
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop, whereas in Unity a non-looping source stops
        /// playing when its clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // Orthographic, without rotation.
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }

        // For the host only: where Play's `aim` puts the mouse.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(((position.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((position.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, position.z - p.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the actual screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], pressed = new bool[3], released = new bool[3];

        // Set by the host only, between frames.
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => pressed[button];
        public static bool GetMouseButtonUp(int button) => released[button];
        /// <summary>
        /// Only Fire1 is known here, read from the left button alone. Any other name gives false,
        /// whereas Unity throws for a button not set up in its input manager.
        /// </summary>
        public static bool GetButton(string buttonName) => buttonName == "Fire1" && held[0];

        public static void ResetInputAxes()
        {
            Array.Clear(held);
            EndFrame();
        }

        // For the host only: a mouse button goes down or up between frames.
        public static void SetMouseButton(int button, bool down)
        {
            if (down != held[button]) (down ? pressed : released)[button] = true;
            held[button] = down;
        }

        internal static void EndFrame()
        {
            Array.Clear(pressed);
            Array.Clear(released);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }
}
