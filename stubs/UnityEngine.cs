// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: the members that the game's scripts
// call, plus the few that the start (example/) uses to do Unity's part. The scene is one list of objects in
// memory, PlayerPrefs are kept in memory, and nothing is drawn or heard. Find and FindObjectOfType see
// inactive objects too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();

        // a copy of the object with its scripts' values and its children, in the scene
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = GameObject.Copy((GameObject)original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Wake();
            return copy;
        }

        // takes the object and its children out of the scene
        public static void Destroy(Object obj)
        {
            // The object is removed at once and cast to GameObject, so passing a component throws
            // here, unlike Unity, which accepts components and destroys at the end of the frame.
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            go.Remove();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // The cast makes a component argument throw here, whereas Unity accepts a component
            // and keeps its GameObject.
            kept.Add((GameObject)target);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                if (go is T g) found.Add(g);
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        internal static void Unload()
        {
            foreach (GameObject go in GameObject.scene.ToArray())
                if (go.transform.parent == null && !kept.Contains(go)) Destroy(go);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        bool destroyed;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene.Add(this);
            AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake is run here, and only for scripts not yet awoken; OnEnable and OnDisable
            // are never called, unlike Unity.
            Wake();
        }

        // calls the method of that name, private or not, on each script of the object
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                received |= MonoBehaviour.Call(script, methodName, value == null ? new object[0] : new[] { value });
            // A missing receiver throws here, whereas Unity logs an error and goes on.
            if (!received && options == SendMessageOptions.RequireReceiver) throw new MissingMethodException(name, methodName);
        }

        // "Name" or "Parent/Child"
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(go => ("/" + go.Path()).EndsWith("/" + name));
        }

        string Path()
        {
            return transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
        }

        // Awake for the scripts that are active for the first time
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                if (script.awoken) continue;
                script.awoken = true;
                MonoBehaviour.Call(script, "Awake", new object[0]);
            }
            foreach (Transform child in transform) child.gameObject.Wake();
        }

        internal void Remove()
        {
            destroyed = true;
            scene.Remove(this);
            foreach (Transform child in transform) child.gameObject.Remove();
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject go = new GameObject(original.name) { tag = original.tag, active = original.active };
            go.components.Clear();
            foreach (Component component in original.components)
            {
                // The copy is shallow, so fields that point at objects in the original's hierarchy
                // still point at those originals. Unity's Instantiate remaps such references to
                // the copies.
                Component copy = (Component)component.Clone();
                copy.gameObject = go;
                if (copy is MonoBehaviour script) script.awoken = false;
                go.components.Add(copy);
            }
            go.transform.children = new List<Transform>();
            go.transform.parent = null;
            go.transform.SetParent(parent);
            foreach (Transform child in original.transform) Copy(child.gameObject, go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal object Clone() { return MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        // calls the method at once
        public void Invoke(string methodName, float time)
        {
            // The delay is ignored and the method runs within this call; Unity schedules an Invoke
            // for later, even with zero time.
            Call(this, methodName, new object[0]);
        }

        // the script's own method of that name first, as Unity picks it
        internal static bool Call(MonoBehaviour script, string methodName, object[] args)
        {
            for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
                return true;
            }
            return false;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class Collider2D : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class PlayerPrefs
    {
        // kept in memory; the start prints them
        public static readonly SortedDictionary<string, object> saved = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return saved.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return saved.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static void SetInt(string key, int value) { saved[key] = value; }
        public static void SetFloat(string key, float value) { saved[key] = value; }
        public static void DeleteAll() { saved.Clear(); }
    }

    public static class Resources
    {
        // the assets of the game's Resources folders, filled by the start
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        // set by the start's frames, already scaled by timeScale
        public static float deltaTime;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName = "";
        // the start builds the scene named loadedLevelName while this is set
        public static bool isLoadingLevel;

        public static void LoadLevel(string name)
        {
            // The old scene's objects are removed as soon as this is called; Unity finishes a
            // LoadLevel at the end of the frame.
            Object.Unload();
            loadedLevelName = name;
            isLoadingLevel = true;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
