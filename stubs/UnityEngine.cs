// Stand-in for the Unity engine: only the members the scripts in src/ call. Unity can't run here.
// The screen is plain text: at the end of each frame, what a player would see change is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
        /// <summary>
        /// Unity prints a Color as RGBA with four numbers. This stub prints red, green or white by
        /// name, transparent for zero alpha, and otherwise a hex code of r, g and b.
        /// </summary>
        public override string ToString() => a == 0 ? "transparent" : (r, g, b) switch
        {
            (1, 0, 0) => "red", (0, 1, 0) => "green", (1, 1, 1) => "white",
            _ => "#" + string.Concat(new[] { r, g, b }.Select(c => ((int)Math.Round(c * 255)).ToString("X2")))
        };
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Debug
    {
        /// <summary>
        /// Unlike Unity's log, this goes to standard error, so it never appears in the printed
        /// screen on standard output.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Unlike Unity, the rotation argument is ignored.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.Clone(original.name + "(Clone)");
            clone.transform.position = position;
            return clone;
        }

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new GameObject in Unity gets a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            all.Add(this);
        }

        /// <summary>
        /// This only sets the flag. Unity also runs Awake on first activation, but here components
        /// are awoken only by a later Engine.Run.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, Awake is not called when the component is added. Engine.Run calls it
            // afterwards, and only for components on active objects.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity's default, this also finds components on inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        internal GameObject Clone(string cloneName)
        {
            GameObject clone = new GameObject(cloneName) { activeSelf = activeSelf };
            foreach (Component c in components)
                clone.components.Add(c.CloneTo(clone));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(child.gameObject.name).transform.SetParent(clone.transform, false);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal Component CloneTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
        // What the player sees of this component while it is shown; null for nothing.
        internal virtual string Seen() => null;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// worldPositionStays is ignored, and position is left unchanged.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Font : Object { }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A real HTTP GET; the coroutine that yields it resumes once it is done.
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        internal readonly Task task;
        public string error, text;

        public WWW(string url) { task = Get(url); }

        async Task Get(string url)
        {
            try
            {
                HttpResponseMessage response = await http.GetAsync(url);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    // Kept in a file, so that what is saved lasts past a restart.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.json";

        static Dictionary<string, string> Load() =>
            File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        static void Set(string key, object value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static string GetString(string key) => Load().GetValueOrDefault(key, "");
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Load().GetValueOrDefault(key), out int i) ? i : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Component =>
            GameObject.all.SelectMany(g => g.components).OfType<T>().ToArray();
    }

    // The host's part: Awake, Start, then frames of 0.1 s on a clock that only frames advance.
    public static class Engine
    {
        class Routine { public IEnumerator steps; public int due; }

        static int ms;
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<object, string> seen = new Dictionary<object, string>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();

        public static void NewScene()
        {
            GameObject.all.Clear();
            routines.Clear();
            ms = 0;
        }

        // Awakes and starts the new components, shows them, calls press, then runs frames until no coroutine is left.
        public static void Run(Action press = null)
        {
            List<MonoBehaviour> fresh = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(awoken.Add).ToList();
            foreach (string message in new[] { "Awake", "Start" })
                foreach (MonoBehaviour behaviour in fresh)
                    behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            EndFrame();
            press?.Invoke();
            EndFrame();
            while (routines.Count > 0)
            {
                // Every frame advances the clock by a fixed 100 ms, whatever time really passed.
                ms += 100;
                foreach (Routine routine in routines.ToList())
                {
                    (routine.steps.Current as WWW)?.task.Wait();
                    if (ms >= routine.due)
                        Step(routine);
                }
                EndFrame();
            }
        }

        internal static void StartCoroutine(IEnumerator steps)
        {
            Routine routine = new Routine { steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
                routines.Remove(routine);
            else if (routine.steps.Current is WaitForSeconds wait)
                routine.due = ms + (int)Math.Round(wait.seconds * 1000);
        }

        static void EndFrame()
        {
            foreach (GameObject obj in doomed)
            {
                obj.transform.SetParent(null, false);
                Forget(obj);
            }
            doomed.Clear();
            foreach (GameObject obj in GameObject.all)
            {
                Show(obj, obj.name + (obj.activeSelf ? " shown" : " hidden"), false);
                foreach (Component c in obj.components)
                    Show(c, obj.activeInHierarchy && c.Seen() is string s ? obj.name + ": " + s : null, true);
            }
        }

        static void Forget(GameObject obj)
        {
            GameObject.all.Remove(obj);
            foreach (Transform child in obj.transform.children)
                Forget(child.gameObject);
        }

        static void Show(object thing, string now, bool printFirst)
        {
            bool known = seen.TryGetValue(thing, out string before);
            if (now == null)
                seen.Remove(thing);
            else if (now != before)
            {
                if (known || printFirst)
                    Console.WriteLine($"[{ms / 1000.0:0.0}s] {now}");
                seen[thing] = now;
            }
        }
    }
}

namespace UnityEngine.SceneManagement { }

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = Color.white;
        public Font font;
        internal override string Seen() => string.IsNullOrEmpty(text) ? null : $"\"{text}\" {color}";
    }

    public class Image : Component
    {
        public Color color = Color.white;
        internal override string Seen() => "image " + color;
    }

    public class Button : Component
    {
        public bool interactable = true;
        internal override string Seen() => interactable ? "enabled" : "disabled";
    }

    public class InputField : Component
    {
        public string text = "";
        internal override string Seen() => $"\"{new string('*', text.Length)}\"";
    }
}
