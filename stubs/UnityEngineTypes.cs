// Stand-in for the Unity engine, not Unity itself: the values, statics, audio device, 2D triggers
// and gizmos of UnityEngine that src/ calls, doing what the scripts rely on Unity to do and no more.
using System;
using System.Globalization;
using UnityEngine.Audio;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    // Only set, for gizmos that draw nothing.
    public struct Color
    {
        public Color(float r, float g, float b)
        {
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp(t, 0, 1);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        // max excluded
        public static int Range(int min, int max)
        {
            return s_random.Next(min, max);
        }

        // max included
        public static float Range(float min, float max)
        {
            return min + (max - min) * s_random.Next(0, 1000001) / 1000000f;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do
                {
                    p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (p.x * p.x + p.y * p.y + p.z * p.z > 1);
                return p;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            // The context object is ignored here, while Unity uses it to point the console message
            // at that object.
            LogError(message);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return Host.FrameTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Host.FrameTime; }
        }
    }

    public enum KeyCode
    {
        Space,
        LeftControl,
        P,
        Q,
        W,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.s_keysDown.Contains(key);
        }
    }

    public static class Application
    {
        // Play mode in the editor.
        public static bool isEditor
        {
            // Fixed to true here, while Unity gives true only when running inside the editor.
            get { return true; }
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.s_resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public enum PrimitiveType
    {
        Sphere,
        Cube,
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireMesh(Mesh mesh, int submeshIndex, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            // Prints a line instead of drawing, unlike Unity, which draws the mesh in the scene
            // view.
            Console.WriteLine("Gizmos.DrawWireMesh: " + mesh.name + " at " + position + " scale " + scale);
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public enum AudioRolloffMode
    {
        Linear,
    }

    // A blank clip: only its length.
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // The audio device: playback is only a clock, and each Play prints one line.
    public class AudioSource : Component
    {
        public AudioRolloffMode rolloffMode;
        public AudioMixerGroup outputAudioMixerGroup;
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        public float volume = 1;
        public float pitch = 1;
        public float dopplerLevel = 1;
        public float minDistance = 1;
        public float maxDistance = 500;

        bool m_playing;
        bool m_paused;
        float m_time;

        public bool isPlaying
        {
            get { return m_playing && !m_paused; }
        }

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
            m_time = 0;
            if (m_playing)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "AudioSource.Play: {0} volume {1:F2} pitch {2:F2} at {3}", clip.name, volume, pitch, transform.position));
            }
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
        }

        public void Pause()
        {
            m_paused = true;
        }

        public void UnPause()
        {
            m_paused = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            m_time += deltaTime * Math.Abs(pitch);
            if (m_time >= clip.length)
            {
                m_playing = loop;
                m_time = loop ? m_time % clip.length : m_time;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
    }

    public class AudioMixer : Object
    {
        AudioMixerSnapshot[] m_snapshots;

        public AudioMixer(params string[] snapshots)
        {
            m_snapshots = Array.ConvertAll(snapshots, n => new AudioMixerSnapshot { name = n });
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return Array.Find(m_snapshots, s => s.name == name);
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            // Only the first snapshot is named and the weights are ignored, while Unity blends all
            // the given snapshots by their weights.
            Console.WriteLine("AudioMixer: to snapshot " + snapshots[0].name + " over " + timeToReach + " s");
        }
    }
}
