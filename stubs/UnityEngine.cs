// A plain stand-in for the Unity engine, not Unity itself: only the members the game's scripts call,
// with the engine's part they rely on (scene, prefabs, frames, trigger physics, input, resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The rotation argument is ignored, since transforms here have no rotation, unlike Unity,
        /// which applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, position);
            Scene.Add(copy);
            return copy;
        }

        // Components keep their field values; children keep their offset from the parent.
        static GameObject Copy(GameObject original, Vector3 position)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            foreach (Component component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, position + child.position - original.transform.position).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Destroying a component fails the cast and throws here, unlike Unity, where Destroy
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Scene.destroyed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Scene.objects.FirstOrDefault(o => o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Transform
    {
        public Vector3 position;
        internal GameObject gameObject;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// The child is only added to the parent's list: it is not removed from an earlier parent,
        /// and moving the parent later leaves the child's position unchanged, unlike Unity, where
        /// children follow their parent.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component { }

    public class Camera : Component
    {
        public RenderTexture targetTexture;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // A trigger box of the given size around its object's position.
    public class Collider2D : Component
    {
        public Vector2 size;

        internal bool Contains(Vector3 p) => Math.Abs(p.x - transform.position.x) <= size.x / 2 && Math.Abs(p.y - transform.position.y) <= size.y / 2;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) => (this.width, this.height) = (width, height);
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text) => this.text = text;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 zero => new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public enum KeyCode { Escape, W, A, S, D }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = held;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Held(KeyCode.D) - Held(KeyCode.A) : Held(KeyCode.W) - Held(KeyCode.S);
        static int Held(KeyCode key) => held.Contains(key) ? 1 : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory;
    }

    public static class Resources
    {
        /// <summary>
        /// Loads only a TextAsset read from a .json file on disk, so any other T gives null and a
        /// missing file throws, unlike Unity, which loads any asset type and returns null when the
        /// path is not found.
        /// </summary>
        public static T Load<T>(string path) where T : Object =>
            new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", path + ".json"))) as T;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, unlike Unity, which reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    // The objects in play and the engine's frame loop, one fixed step of 0.02 s a frame.
    public static class Scene
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Clear()
        {
            objects.Clear();
            destroyed.Clear();
            started.Clear();
            Input.held = new HashSet<KeyCode>();
        }

        // Puts an object into the scene, with its children.
        public static void Add(GameObject obj) => objects.AddRange(Tree(obj));

        static IEnumerable<GameObject> Tree(GameObject obj) => obj.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(obj);

        static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        static void Send(MonoBehaviour script, string method, params object[] args) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

        // Starts each script not started yet, those instantiated by a Start too.
        static void StartNew()
        {
            for (MonoBehaviour script; (script = All<MonoBehaviour>().FirstOrDefault(started.Add)) != null; )
            {
                Send(script, "Start");
            }
        }

        static void SendAll(string method)
        {
            StartNew();
            All<MonoBehaviour>().ForEach(script => Send(script, method));
        }

        public static void Frame(params KeyCode[] keys)
        {
            (Input.before, Input.held) = (Input.held, new HashSet<KeyCode>(keys));
            SendAll("FixedUpdate");
            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                Vector3 from = body.transform.position;
                body.transform.position += new Vector3(body.velocity.x * 0.02f, body.velocity.y * 0.02f, 0);
                foreach (Collider2D trigger in All<Collider2D>().Where(c => c.Contains(body.transform.position) && !c.Contains(from)))
                {
                    // Only the moving body's scripts get the message, unlike Unity, which also
                    // sends it to the trigger's own object.
                    body.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => Send(script, "OnTriggerEnter2D", trigger));
                }
            }
            SendAll("Update");
            StartNew();
            destroyed.SelectMany(Tree).ToList().ForEach(o => objects.Remove(o));
            destroyed.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Component
    {
        public Texture texture;
    }
}
