// Stand-in for the Unity player's services: log, screen, input, camera, 2D physics, rendering,
// audio, application, PlayerPrefs and the Android bridge. The host sets what a device would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape exists here; Unity's KeyCode lists every key.
        /// </summary>
        Escape,
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Set by the host: the keys held, the touches, the mouse position and button.</summary>
    public static class Input
    {
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool mouseButtonHeld;

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only the left button, 0, can be held here.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseButtonHeld; }
    }

    /// <summary>An orthographic camera: orthographicSize is half the screen's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
        }

        /// <summary>
        /// Camera rotation is ignored here; Unity applies it.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return new Vector3(transform.position.x + (point.x - Screen.width / 2f) * unit,
                               transform.position.y + (point.y - Screen.height / 2f) * unit,
                               transform.position.z + point.z);
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.transform != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the first enabled box that holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only a box holding the origin counts, sized by local
            // scale, without rotation or offset; Unity casts along the direction.
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector3 at = box.transform.position;
                Vector3 scale = box.transform.localScale;
                if (box.enabled && Mathf.Abs(origin.x - at.x) <= box.size.x * scale.x / 2
                    && Mathf.Abs(origin.y - at.y) <= box.size.y * scale.y / 2)
                {
                    return new RaycastHit2D { transform = box.transform };
                }
            }
            return new RaycastHit2D();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("Audio " + name + " paused");
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Debug.Log("Audio " + name + " plays " + clip.name);
            }
        }
    }

    public static class Application
    {
        /// <summary>The build settings' package identifier and version, set by the host.</summary>
        public static string identifier = "";
        public static string version = "";
        public static event Action quitting;

        public static void Quit()
        {
            // Unlike the player, the process does not exit here; only the quitting handlers run.
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory, unlike Unity, which saves them across runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static int GetInt(string key) { return ints.GetValueOrDefault(key); }
        public static void DeleteAll() { ints.Clear(); }
    }

    /// <summary>The Android bridge: each call on a Java object is logged with its arguments.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string javaName)
        {
            this.javaName = javaName;
        }

        public T GetStatic<T>(string fieldName)
        {
            // No Java field is read: the result is a new object named after the field.
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log(javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
