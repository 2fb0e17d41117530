// Stand-in for the Unity engine: the host's frame loop (physics step, Start, Update, coroutines, Invoke,
// end-of-frame destroy and scene load), Instantiate's copying, message sending by name, and the scene
// and asset registry that the Player fills. Also Time, Input, Screen, Application, Debug, PlayerPrefs,
// ScreenCapture, SceneManager and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Object> _toDestroy = new List<Object>();
        internal static readonly List<Call> _invokes = new List<Call>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string _nextScene;
        static int _suspend;

        /// <summary>While true, new GameObjects are assets (prefabs): outside the scene, never awoken.</summary>
        public static bool AssetMode;
        public static string SceneName { get; private set; }
        public static int ErrorCount { get; internal set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return _objects.Where(g => g).ToList(); }
        }

        public static void Reset()
        {
            foreach (GameObject g in _objects.ToList())
            {
                DestroyNow(g);
            }
            _objects.Clear();
            _toDestroy.Clear();
            _invokes.Clear();
            _routines.Clear();
            _scenes.Clear();
            Resources._assets.Clear();
            _nextScene = null;
            SceneName = null;
            ErrorCount = 0;
            Time.Reset();
            Input.Set(false, 0, 0);
            Input.EndFrame();
        }

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        public static bool HasScene(string name)
        {
            return _scenes.ContainsKey(name);
        }

        public static void RegisterAsset(string name, Object asset)
        {
            Resources._assets[name] = asset;
        }

        public static void LoadScene(string name)
        {
            Action build = _scenes[name];
            foreach (GameObject g in _objects.ToList())
            {
                if (g && g.transform._parent == null && !g._keep)
                {
                    DestroyNow(g);
                }
            }
            _suspend++;
            try
            {
                build();
            }
            finally
            {
                _suspend--;
            }
            SceneName = name;
            foreach (GameObject g in _objects.ToList())
            {
                if (g && g.transform._parent == null)
                {
                    Wake(g);
                }
            }
        }

        /// <summary>One frame of 1/60 s: physics, Start, Update, coroutines, Invoke, destroy, scene load.</summary>
        public static void Frame()
        {
            Time.Step();
            // Bodies only move by their velocity here, once per frame, with no gravity or
            // collisions and no FixedUpdate sent; Unity's physics step applies those too.
            foreach (Rigidbody body in All<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            }
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (Running(b) && !b._started)
                {
                    b._started = true;
                    Send(b, "Start");
                }
            }
            // Only Start and Update are sent each frame in this stub; Unity also sends LateUpdate.
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (Running(b) && b._started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in _routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    _routines.Remove(r);
                }
                else if (r.frame < Time.frameCount && r.resumeAt <= Time.time)
                {
                    Step(r);
                }
            }
            foreach (Call call in _invokes.ToList())
            {
                if (call.time <= Time.time && _invokes.Remove(call) && call.owner)
                {
                    Send(call.owner, call.method);
                }
            }
            while (_toDestroy.Count > 0)
            {
                List<Object> doomed = _toDestroy.ToList();
                _toDestroy.Clear();
                doomed.ForEach(DestroyNow);
            }
            if (_nextScene != null)
            {
                string scene = _nextScene;
                _nextScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
        }

        static bool Running(MonoBehaviour b)
        {
            return b && b._awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        static List<T> All<T>()
        {
            return _objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToList();
        }

        internal static void Created(Component c)
        {
            if (_suspend == 0 && !c.gameObject._asset && c.gameObject.activeInHierarchy)
            {
                Awake(c);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (_suspend > 0 || g._asset || !g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g._components.ToList())
            {
                Awake(c);
            }
            foreach (Transform child in g.transform._children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        static void Awake(Component c)
        {
            if (c && !c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                if (c._awoken)
                {
                    Send(c, "OnDestroy");
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
                return;
            }
            foreach (Transform child in g.transform._children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in g._components.ToList())
            {
                if (!(c is Transform))
                {
                    DestroyNow(c);
                }
            }
            g.transform.Attach(null);
            _objects.RemoveAll(o => ReferenceEquals(o, g));
            g.transform._destroyed = true;
            g._destroyed = true;
        }

        /// <summary>Sends a message by name to one component, as Unity does; an exception is logged.</summary>
        internal static bool Send(Component c, string method, params object[] args)
        {
            MethodInfo m;
            if (!_methods.TryGetValue((c.GetType(), method), out m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= args.Length);
                }
                _methods[(c.GetType(), method)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            _routines.Add(r);
            Step(r);
            // The handle is empty here, so a coroutine that yields it waits only one frame,
            // whereas in Unity it waits until the started coroutine ends.
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                if (top.Current is WaitForSeconds wait)
                {
                    r.resumeAt = Time.time + wait._seconds;
                    return;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                return;
            }
            _routines.Remove(r);
        }

        /// <summary>Instantiate: copies the hierarchy and the serialized fields, pointing references into the
        /// original at the copy's own objects, then wakes the copy.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, bool world, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool assetMode = AssetMode;
            AssetMode = false;
            _suspend++;
            GameObject copy;
            try
            {
                copy = CopyTree(original, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
            }
            finally
            {
                _suspend--;
                AssetMode = assetMode;
            }
            copy.name = original.name + "(Clone)";
            copy.transform.Attach(parent);
            if (world)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            Type rect = original.transform is RectTransform ? typeof(RectTransform) : typeof(Transform);
            GameObject copy = new GameObject(original.name, rect) { tag = original.tag, layer = original.layer };
            copy._active = original._active;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original._components.Where(c => !(c is Transform)))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in original.transform._children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine || (f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField))))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Events.UnityEventBase e)
            {
                return e.CopyWith(target => Remap(target, map) as Object);
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        static double _time;
        static double _realtime;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Fixed at 1/60 s every frame in this stub; Unity measures the real time between frames.
        /// </summary>
        public static float unscaledDeltaTime { get { return 1f / 60f; } }
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        public static float time { get { return (float)_time; } }
        public static float realtimeSinceStartup { get { return (float)_realtime; } }
        public static int frameCount { get; private set; }

        internal static void Step()
        {
            frameCount++;
            _time += deltaTime;
            _realtime += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            _time = 0;
            _realtime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        static bool _button;
        static bool _down;
        static bool _up;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only the left button (0) exists in this stub; Unity also reports the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && _button;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _up;
        }

        /// <summary>The host's side: the left button's state and the pointer for the next frame.</summary>
        public static void Set(bool pressed, float x, float y)
        {
            _down = pressed && !_button;
            _up = !pressed && _button;
            _button = pressed;
            mousePosition = new Vector3(x, y, 0);
        }

        internal static void EndFrame()
        {
            _down = false;
            _up = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at a fixed 640 by 1136, and SetResolution ignores fullscreen; Unity reports the
        /// real display size.
        /// </summary>
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 1136;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// A settable relative folder here; in Unity it is a read-only path chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = "save";

        public static void OpenURL(string url)
        {
            // Only prints the URL; Unity hands it to the system to open.
            Console.WriteLine("open URL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Host.ErrorCount++;
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim());
        }

        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            // Prints the name instead of writing an image file as Unity does.
            Console.WriteLine("screenshot: " + filename);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Holds ints only and keeps them in PlayerPrefs.txt under persistentDataPath; Unity uses a
        /// platform store and also saves on quit.
        /// </summary>
        static Dictionary<string, int> _values = new Dictionary<string, int>();
        static string _path;

        static Dictionary<string, int> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (path != _path)
            {
                _path = path;
                _values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(a => a[0], a => int.Parse(a[1]))
                    : new Dictionary<string, int>();
            }
            return _values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
        }

        public static void Save()
        {
            Dictionary<string, int> values = Values();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(_path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until - 0.0001f; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting { get { return !_predicate(); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host._nextScene = sceneName;
        }
    }
}
