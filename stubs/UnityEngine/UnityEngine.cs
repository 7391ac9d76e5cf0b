// A plain stand-in for the Unity engine, not the engine itself: only the members that the scripts
// in src/, the example and the tests call, plus the engine's part that scripts cannot do (the
// message calls, the frame loop, loading shipped prefabs and the keys pressed this frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class ExecuteInEditMode : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public class Object
    {
        public string name { get; set; }

        /// <summary>An active copy of a GameObject, with fresh components of the same types.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = (GameObject)(Object)original;
            var copy = new GameObject(source.name + "(Clone)");
            foreach (var component in source.components.Skip(1)) copy.AddComponent(component.GetType());
            return (T)(Object)copy;
        }

        /// <summary>Destroys a GameObject at once: OnDisable and OnDestroy run, and it leaves the loop.</summary>
        public static void Destroy(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject == null || !Engine.scene.Remove(gameObject)) return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                if (gameObject.activeSelf) behaviour.Send("OnDisable");
                behaviour.Send("OnDestroy");
            }
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<RectTransform>();
            if (inScene) Engine.scene.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>In the scene, Awake runs at once, then OnEnable when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && Engine.scene.Contains(this))
            {
                behaviour.Send("Awake");
                if (activeSelf) behaviour.Send("OnEnable");
            }
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            if (!Engine.scene.Contains(this)) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Send(value ? "OnEnable" : "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>Stand-in only: the loop that Unity runs for a scene.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        /// <summary>One frame: Start once for each new behaviour, then Update and LateUpdate, on active objects.</summary>
        public static void RunFrame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in Live().Where(b => b.started)) behaviour.Send("Update");
            foreach (var behaviour in Live().Where(b => b.started)) behaviour.Send("LateUpdate");
            Input.pressed.Clear();
        }

        /// <summary>Destroys every object in the scene, as unloading it would.</summary>
        public static void Clear()
        {
            foreach (var gameObject in scene.ToList()) Object.Destroy(gameObject);
        }

        // A snapshot, checked again before each call, as objects come and go during the frame.
        static IEnumerable<MonoBehaviour> Live() => scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList()
            .Where(b => scene.Contains(b.gameObject) && b.gameObject.activeSelf);
    }

    public static class Time { public static float deltaTime { get; internal set; } }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>Stand-in only: the key is down in the next frame that runs.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
    }

    public static class Resources
    {
        /// <summary>Reads Resources/{path}.prefab beside the program: one component type name a line.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file)) return null;
            var prefab = new GameObject(Path.GetFileName(path), false);
            foreach (string typeName in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l != ""))
            {
                prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null));
            }
            return prefab as T;
        }
    }

    public static class Debug { public static void LogWarning(object message) => Console.WriteLine("Warning: " + message); }
    public static class Mathf { public static float Min(float a, float b) => Math.Min(a, b); }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public void SetParent(Transform parent, bool worldPositionStays) => this.parent = parent;
    }

    public class RectTransform : Transform { public Vector2 anchoredPosition, sizeDelta; }
    public class Canvas : Component { public int sortingOrder; }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0f;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) ? (Color)v : default;
    }

    public class SpriteRenderer : Component
    {
        Dictionary<string, object> block = new Dictionary<string, object>();
        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.values = new Dictionary<string, object>(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = new Dictionary<string, object>(properties.values);
    }

    public class AudioClip : Object { }

    /// <summary>No sound device here: PlayOneShot only keeps the clip it was given.</summary>
    public class AudioSource : Component
    {
        public AudioClip lastOneShot { get; private set; }
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Toggle : Component { public bool isOn = true; }
}
