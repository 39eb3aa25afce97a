// Stand-in for the Unity engine's runtime services and data components: Time, Input, Screen,
// Application, Debug (to the console), PlayerPrefs (in memory; the host loads and saves a file),
// Resources (what the host registered), and rendering and audio as plain data (Camera, Canvas,
// Sprite, Material, LineRenderer, ParticleSystem, AudioSource, AudioClip, Animation, Gizmos).
// Nothing is drawn or heard, and animations only keep their clip names and lengths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        S
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// True during the one frame in which the host released the key.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return s_keysUp.Contains(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait defaults that only the host changes, where Unity reports the real
        /// display.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever machine runs it; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return SceneManagement.SceneManager.s_scenes.ContainsKey(levelName);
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
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return s_values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return s_values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return s_assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : asset as T;
        }
    }

    public class Camera : Behaviour
    {
        private const float FIELD_OF_VIEW = 60;

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Component component in Engine.s_components)
                {
                    Camera camera = component as Camera;
                    if (camera != null && camera.enabled && camera && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Perspective projection: (0,0) bottom left, (1,1) top right, z the depth in front.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // The vertical field of view is fixed at 60 degrees and the aspect is taken from
            // Screen; Unity uses the camera's own fieldOfView and viewport rect.
            float height = MathF.Tan(FIELD_OF_VIEW * Mathf.Deg2Rad * 0.5f) * local.z;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + local.x / (height * aspect) * 0.5f, 0.5f + local.y / height * 0.5f, local.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class LineRenderer : Component
    {
        private Vector3[] m_positions = new Vector3[0];

        public Material material;
        public AnimationCurve widthCurve;

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_positions, Math.Min(positions.Length, m_positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return m_positions[index];
        }
    }

    /// <summary>
    /// No particles are simulated.
    /// </summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop even for a clip that does not loop; in Unity it
            // turns false when such a clip ends.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Keeps its clips by name and which one was played last; it moves nothing.
    /// </summary>
    public class Animation : Behaviour
    {
        private Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        private string m_playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip clip;
            return m_clips.TryGetValue(name, out clip) ? clip : null;
        }

        public bool Play(string animation)
        {
            // The named clip counts as playing until another Play, with no end at its length;
            // Unity stops a clip that does not loop once it reaches its end.
            m_playing = GetClip(animation) != null ? animation : null;
            return m_playing != null;
        }

        public bool IsPlaying(string name)
        {
            return m_playing == name;
        }
    }

    /// <summary>
    /// Editor drawing: draws nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
