// Stands in for the Unity engine (not the engine itself): values, sound, meshes, colliders, events
// and UI, written from what src/ calls; sounds, animations, particles and texts are printed.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        int state; // 0 stopped, 1 playing, 2 paused

        public bool isPlaying => state == 1;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound {clip.name}");

        public void Play()
        {
            state = 1;
            Console.WriteLine($"play {clip.name}{(loop ? " looping" : "")}{(volume < 1 ? $" at volume {volume}" : "")}");
        }

        public void Pause() => Change(1, 2, "pause");
        public void UnPause() => Change(2, 1, "resume");
        public void Stop()
        {
            if (state != 0)
                Change(state, 0, "stop");
        }

        void Change(int from, int to, string what)
        {
            if (state != from)
                return;
            state = to;
            Console.WriteLine($"{what} {clip.name}");
        }
    }

    /// <summary>
    /// Hands out copies of its arrays, as the engine does.
    /// </summary>
    public class Mesh : Object
    {
        Vector3[] vertexArray, normalArray;
        int[] triangleArray;
        Vector2[] uvArray, uv2Array;

        static T[] Copy<T>(T[] array) => (T[])array?.Clone();
        public Vector3[] vertices { get => Copy(vertexArray); set => vertexArray = Copy(value); }
        public Vector3[] normals { get => Copy(normalArray); set => normalArray = Copy(value); }
        public int[] triangles { get => Copy(triangleArray); set => triangleArray = Copy(value); }
        public Vector2[] uv { get => Copy(uvArray); set => uvArray = Copy(value); }
        public Vector2[] uv2 { get => Copy(uv2Array); set => uv2Array = Copy(value); }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Console.WriteLine($"animation {name}");
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine($"particles {gameObject.name}");
    }

    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Boxes are axis-aligned and ignore rotation and scale, whereas a Unity BoxCollider
        /// follows its transform's rotation and scale.
        /// </summary>
        internal bool Meets(Vector3 otherCenter, Vector3 halfExtents)
        {
            var p = transform.position + center - otherCenter;
            return Math.Abs(p.x) < size.x / 2 + halfExtents.x && Math.Abs(p.y) < size.y / 2 + halfExtents.y && Math.Abs(p.z) < size.z / 2 + halfExtents.z;
        }
    }

    public class BoxCollider : Collider
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        Action<T0> calls;
        public void AddListener(Action<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        string shown;

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                Console.WriteLine($"text {value}");
            }
        }
    }
}
