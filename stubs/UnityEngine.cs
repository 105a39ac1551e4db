// Stand-in for the Unity engine (UnityEngine, its SceneManagement, Events and EventSystems): a plain
// host loop with scenes built in code, fixed steps, coroutines, sphere contacts and a top-down view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// This Object has no == overload, so a destroyed object never compares equal to null, unlike
    /// Unity's Object, where it does.
    /// </summary>
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Here the original must be a Component; a GameObject gives null from the cast and fails,
        /// while Unity's Instantiate also accepts GameObjects. Copies come from MemberwiseClone, so
        /// their reference fields still point at the original's objects, whereas Unity remaps
        /// references inside the copied hierarchy to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            Component component = original as Component;
            GameObject copy = component.gameObject.Copy(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake();
            return (T)(Object)copy.components.First(c => c.GetType() == component.GetType());
        }

        /// <summary>
        /// Only GameObjects can be destroyed here: a component throws InvalidCastException, while
        /// Unity's Destroy removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, destroyed;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Turning an object off or on sends no OnDisable or OnEnable here, unlike Unity; switching
        /// on only runs Awake for scripts that never had it.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Engine.Wake();
        }

        /// <summary>
        /// Awake is deferred here until the next Wake (SetActive(true), Instantiate or the end of a
        /// scene build), while Unity runs Awake inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Copies this object with its components' field values and its children, as Instantiate does.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.SetParent(parent);
            foreach (Component component in components.Skip(1))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal MethodInfo Method(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        // Calls a message such as Start or OnTriggerEnter when the script has it.
        internal void Send(string message, object argument = null)
        {
            MethodInfo method = Method(message);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        public void StartCoroutine(string methodName) =>
            Engine.Resume(new Engine.Routine { owner = this, steps = (IEnumerator)Method(methodName).Invoke(this, null) });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.repeats.Add(new Engine.Repeat { owner = this, method = Method(methodName), at = Time.time + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // As in Unity, vectors closer than 1e-5 are equal.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, MathF.Cos(half));
        }

        // Unity turns about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 235f / 255f, 4f / 255f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Time
    {
        /// <summary>
        /// Any timeScale above zero runs steps at full speed here, and deltaTime is always 0.02
        /// with time counting fixed steps; in Unity time is scaled by timeScale and deltaTime
        /// outside FixedUpdate is the frame's own length.
        /// </summary>
        public static float timeScale = 1;
        public static float deltaTime => 0.02f;
        public static float time => Engine.steps * deltaTime;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = new Vector3(generator.NextSingle() * 2 - 1, generator.NextSingle() * 2 - 1, generator.NextSingle() * 2 - 1);
                while (v.magnitude > 1 || v.magnitude < 1e-3f);
                return v.normalized;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address here instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    // Kept for the process and, where the host names a file, in it.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            Save();
        }

        static void Save()
        {
            if (file != null)
                File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        internal static void Load(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only scene objects and their components are searched here; assets made with new, such as
        /// clips or sprites, are not found, unlike Unity, which also returns loaded assets.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Engine.objects.SelectMany(o => o.components.Cast<Object>().Prepend(o)).OfType<T>().ToArray();
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        public bool isVisible { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    // Orthographic and looking down: world x and z run across its width and height.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9f;

        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.z / (2 * orthographicSize) + 0.5f, -offset.y);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The host's side of the engine: scene builders, the fixed step and what it runs.
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float at;
        }

        internal class Repeat
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float at, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Repeat> repeats = new List<Repeat>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static long steps;
        internal static string scene;
        static bool building;

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static void UsePrefsFile(string path) => PlayerPrefs.Load(path);

        internal static T[] Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        internal static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Console.WriteLine($"Scene '{sceneName}' couldn't be loaded: it is not registered");
                return;
            }
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            doomed.Clear();
            repeats.Clear();
            routines.Clear();
            contacts.Clear();
            scene = sceneName;
            building = true;
            build();
            building = false;
            Wake();
            StartPending();
        }

        // Awake runs once on each component that has become active, after its scene is built.
        internal static void Wake()
        {
            if (building)
                return;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started && b.enabled))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.at = Time.time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
            if (!routines.Contains(routine))
                routines.Add(routine);
        }

        static bool Due(float at) => Time.time >= at - 1e-4f;

        public static void Run(float seconds)
        {
            for (int i = 0; i < MathF.Round(seconds / Time.deltaTime); i++)
                Step();
        }

        /// <summary>
        /// Only FixedUpdate is sent here; Update and LateUpdate never run, unlike Unity, which
        /// calls them once per frame.
        /// </summary>
        public static void Step()
        {
            StartPending();
            if (Time.timeScale > 0)
            {
                steps++;
                foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                    if (behaviour.enabled)
                        behaviour.Send("FixedUpdate");
                foreach (Routine routine in routines.ToArray())
                    if (!routine.owner.gameObject.destroyed && Due(routine.at))
                        Resume(routine);
                foreach (Repeat repeat in repeats.ToArray())
                    while (!repeat.owner.gameObject.destroyed && Due(repeat.at))
                    {
                        repeat.method.Invoke(repeat.owner, null);
                        repeat.at += repeat.rate;
                    }
                foreach (Rigidbody body in Active<Rigidbody>())
                {
                    if (body.useGravity)
                        body.velocity += Physics.gravity * Time.deltaTime;
                    body.transform.position += body.velocity * Time.deltaTime;
                }
                Contacts();
            }
            // The view is drawn even while time stands still.
            View();
            doomed.ForEach(Remove);
            doomed.Clear();
        }

        static void Remove(GameObject gone)
        {
            gone.destroyed = true;
            objects.Remove(gone);
            gone.transform.SetParent(null);
            foreach (Transform child in gone.transform.children.ToArray())
                Remove(child.gameObject);
        }

        static bool Touching(SphereCollider a, SphereCollider b) =>
            a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
            && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;

        // Each new overlap is told once to both sides, again only after they have parted.
        static void Contacts()
        {
            // Overlaps here only raise messages and never push bodies apart, need no Rigidbody on
            // either side, and send no Exit or Stay messages, all unlike Unity's physics.
            SphereCollider[] colliders = Active<SphereCollider>();
            contacts.RemoveWhere(c => !Touching(c.Item1, c.Item2));
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (!Touching(a, b) || !contacts.Add((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter", new Collision(b.gameObject));
                        Tell(b, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
        }

        static void View()
        {
            Camera camera = Camera.main;
            if (camera == null)
                return;
            foreach (MeshRenderer renderer in Active<MeshRenderer>())
            {
                Vector3 point = camera.WorldToViewportPoint(renderer.transform.position);
                bool seen = point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1;
                bool left = renderer.isVisible && !seen;
                renderer.isVisible = seen;
                if (left)
                    Tell(renderer, "OnBecameInvisible", null);
            }
        }

        static void Tell(Component component, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in component.gameObject.GetComponents<MonoBehaviour>())
                if (behaviour.isActiveAndEnabled)
                    behaviour.Send(message, argument);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
        /// <summary>
        /// Loads at once here, destroying the old scene within the call, whereas Unity's LoadScene
        /// completes in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
