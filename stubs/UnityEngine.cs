// A plain stand-in for the Unity engine, not the engine itself: only the members that the game's
// scripts call, plus Host, the stand-in's own loop that loads scenes, runs frames and feeds input.
// Nothing is drawn and bodies are not simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Clones the GameObject (or the component's GameObject) with its children, then Awakes
        /// the clone; for a component the clone's component of the same type is returned.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Host.Clone(source.transform, null).gameObject;
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            // Awake reaches every component of the clone, including those on inactive objects,
            // while Unity awakes scripts only once their object is active.
            foreach (Component c in clone.transform.GetComponentsInChildren<Component>()) Host.Awake(c);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.GetComponent(original.GetType());
        }

        /// <summary>
        /// Destruction happens at once, children first, with OnDestroy sent to each component;
        /// Unity defers it to the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            foreach (Transform child in obj.transform) Destroy(child.gameObject);
            foreach (Component c in obj.components)
            {
                Host.Send(c, "OnDestroy", null);
                c.destroyed = true;
            }
            obj.destroyed = true;
            obj.transform.parent = null;
            Host.scene.Remove(obj);
        }

        /// <summary>A texture or other object that is not in the scene.</summary>
        public static void Destroy(Object obj) => obj.destroyed = true;

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Host.scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Add(typeof(T));
            Host.Awake(c);
            return c;
        }

        internal Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Host.scene.Find(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the method, public or not, on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently, whereas Unity's default
            // SendMessage logs an error when there is no receiver.
            foreach (Component c in components.ToArray()) Host.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object's components of type T, then those of each descendant.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive descendants are included, unlike Unity's overload without arguments, which
            // skips them.
            List<T> found = new List<T>(gameObject.GetComponents<T>());
            foreach (Transform child in transform) found.AddRange(child.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly Dictionary<string, (float next, float rate)> invokes = new Dictionary<string, (float next, float rate)>();

        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes[methodName] = (Time.time + time, repeatRate);
    }

    /// <summary>
    /// World position is the parent's world position plus the local one; rotation and scale are
    /// stored, not composed.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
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
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(Vector3 a, float d) => d * a;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00}, {w:0.00})";
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>The int overload excludes max.</summary>
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.magnitude > 1f);
                return v;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { R }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public static class Application
    {
        /// <summary>A folder under the system's temp folder unless set.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "city-game");
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public properties are serialized too, which Unity's JsonUtility ignores.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;

        /// <summary>The force over one 0.02 s physics step; kinematic bodies take none.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * 0.02f;
        }
    }

    public class Animator : Behaviour
    {
        private string currentState = string.Empty;

        /// <summary>
        /// The state switches at once and IsInTransition is always false; Unity blends over the
        /// given duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => currentState = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState);
        public bool IsInTransition(int layerIndex) => false;
        public void StopPlayback() { }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        public AnimatorStateInfo(string stateName) => this.stateName = stateName;

        public bool IsName(string name) => name == stateName;
    }

    /// <summary>Moves its object toward the destination at its speed in each frame of the Host.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        private Vector3 destination;
        private bool hasDestination;

        public bool hasPath => hasDestination;
        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, destination) : 0f;
        /// <summary>
        /// This is true whenever the agent is enabled, and SetDestination always succeeds, whatever
        /// the target.
        /// </summary>
        public bool isOnNavMesh => enabled;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        internal void Move(float deltaTime)
        {
            if (!hasDestination || !updatePosition) return;
            Vector3 way = destination - transform.position;
            // The agent moves in a straight line and ignores stoppingDistance and updateRotation,
            // which Unity's agent honours.
            if (speed * deltaTime < way.magnitude) transform.position += speed * deltaTime * way.normalized;
            else
            {
                transform.position = destination;
                hasDestination = false;
            }
        }
    }

    /// <summary>The navmesh is the ground plane y = 0.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; keeps the names of the clips it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public List<string> played = new List<string>();

        /// <summary>
        /// No sound is made; only the clip name is recorded.
        /// </summary>
        public void Play() => played.Add(clip?.name);
        public void PlayOneShot(AudioClip clip) => played.Add(clip.name);
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public class Texture : Object { }

    public enum RenderTextureFormat { Default }

    public enum RenderTextureReadWrite { Default }

    public class RenderTexture : Texture
    {
        public int width, height;

        /// <summary>
        /// The depth, format and readWrite arguments are ignored.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// The stand-in's own loop, not Unity API: it loads scenes, keeps prefabs out of them, runs
    /// frames and feeds the keys.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static List<Component> pendingAwake;
        private static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Every object of the scene, inactive ones too, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => scene;

        /// <summary>
        /// Destroys what DontDestroyOnLoad does not keep, runs build, then Awakes what it made in
        /// creation order.
        /// </summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject g in scene.ToArray())
            {
                if (!g.kept && !g.transform.parent && g) Object.Destroy(g);
            }
            pendingAwake = new List<Component>();
            build();
            List<Component> made = pendingAwake;
            pendingAwake = null;
            made.ForEach(Awake);
        }

        /// <summary>Keeps the object and its children out of the scene: no message reaches them.</summary>
        public static GameObject Prefab(GameObject original)
        {
            foreach (Transform t in original.transform.GetComponentsInChildren<Transform>())
            {
                scene.Remove(t.gameObject);
                pendingAwake?.RemoveAll(c => c.gameObject == t.gameObject);
            }
            return original;
        }

        /// <summary>GetKeyDown gives true for the key during the next frame.</summary>
        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        /// <summary>
        /// Start for every enabled new MonoBehaviour on an active object, then Update for all, the
        /// due InvokeRepeating calls, and each agent's move.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            // Unity's loop also sends FixedUpdate and LateUpdate; this one sends neither.
            for (List<MonoBehaviour> fresh; (fresh = Live().FindAll(b => !b.started)).Count > 0;)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in Live())
            {
                if (b.started && b.isActiveAndEnabled && b) Send(b, "Update", null);
            }
            foreach (MonoBehaviour b in Live())
            {
                foreach (var (method, (next, rate)) in b.invokes.ToArray())
                {
                    if (Time.time < next) continue;
                    b.invokes[method] = (next + rate, rate);
                    Send(b, method, null);
                }
            }
            foreach (NavMeshAgent agent in scene.SelectMany(g => g.GetComponents<NavMeshAgent>()).ToArray())
            {
                if (agent.isActiveAndEnabled) agent.Move(deltaTime);
            }
        }

        private static List<MonoBehaviour> Live() => scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();

        internal static void Awake(Component c)
        {
            if (pendingAwake != null) pendingAwake.Add(c);
            else if (c) Send(c, "Awake", null);
        }

        internal static void Send(Component c, string method, object value)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>New components of the same types with their public fields copied, lists as new lists.</summary>
        internal static Transform Clone(Transform source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.gameObject.activeSelf);
            copy.transform.parent = parent;
            foreach (Component c in source.gameObject.components)
            {
                Component n = c is Transform ? copy.transform : copy.Add(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object v = f.GetValue(c);
                    // Only public fields are copied, and references into the copied hierarchy
                    // still point at the source, whereas Unity also copies serialized private
                    // fields and remaps such references to the clone.
                    f.SetValue(n, v != null && f.FieldType.IsGenericType ? Activator.CreateInstance(f.FieldType, v) : v);
                }
            }
            foreach (Transform child in source) Clone(child, copy.transform);
            return copy.transform;
        }
    }
}
