// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The engine's part: object registry, lifecycle messages, frame loop, scene loading and host input.
    public static class EngineHost
    {
        public static float FrameDelta = 1f / 30f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static string _pendingScene;
        private static bool _loading;
        private static bool _inFrame;

        internal static string ActiveScene { get; private set; }

        public static IEnumerable<GameObject> SceneObjects => _objects.Where(go => !go._destroyed && !go.IsAsset).ToArray();

        public static void Reset()
        {
            // Assets live for the process, as in the engine: static caches of prefabs stay valid.
            _objects.ForEach(go => go._destroyed = !go.IsAsset);
            _components.ForEach(c => c._destroyed = !c._gameObject.IsAsset);
            _objects.RemoveAll(go => go._destroyed);
            _components.RemoveAll(c => c._destroyed);
            _pendingDestroys.Clear();
            _scenes.Clear();
            _pendingScene = null;
            ActiveScene = null;
            _loading = false;
            _inFrame = false;
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Coroutines.Clear();
            PlayerPrefs.ClearCache();
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        public static void RegisterScene(string name, Action build)
        {
            _scenes.RemoveAll(s => s.Key == name);
            _scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name) => _scenes.FindIndex(s => s.Key == name);

        internal static string SceneName(int index) => _scenes[index].Key;

        public static void LoadFirstScene(string name)
        {
            LoadNow(name);
            // Methods marked with RuntimeInitializeOnLoadMethod run here, after the first scene's
            // Awake and OnEnable calls; this matches Unity's default load time, and the earlier
            // load times Unity offers are not available.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != typeof(EngineHost).Assembly &&
                    !assembly.GetReferencedAssemblies().Any(a => a.Name == typeof(EngineHost).Assembly.GetName().Name))
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes())
                {
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && !type.ContainsGenericParameters)
                        {
                            m.Invoke(null, null);
                        }
                    }
                }
            }
        }

        public static void MarkAsset(GameObject go) => go._asset = true;

        /// <summary>
        /// Unlike Unity's loop, a frame here has no FixedUpdate, physics or rendering pass. It runs
        /// only Start, Update, coroutine resumption and LateUpdate, then handles due destroys and a
        /// requested scene load, in that order.
        /// </summary>
        public static void Step()
        {
            _inFrame = true;
            try
            {
                Input.BeginFrame();
                // Time moves by the fixed FrameDelta each frame, not by measured real time as in
                // Unity.
                Time.Advance(FrameDelta);
                Component[] frame = _components.ToArray();
                foreach (Component c in frame)
                {
                    StartIfNeeded(c);
                }
                foreach (Component c in frame)
                {
                    StartIfNeeded(c);
                    if (c._enabledCalled && !c._destroyed)
                    {
                        Send(c, "Update");
                    }
                }
                Coroutines.ResumeAll();
                foreach (Component c in frame)
                {
                    if (c._enabledCalled && c._started && !c._destroyed)
                    {
                        Send(c, "LateUpdate");
                    }
                }
                for (int i = 0; i < _pendingDestroys.Count;)
                {
                    KeyValuePair<Object, float> entry = _pendingDestroys[i];
                    if (Time.time >= entry.Value)
                    {
                        _pendingDestroys.RemoveAt(i);
                        DestroyNow(entry.Key);
                    }
                    else
                    {
                        i++;
                    }
                }
                if (_pendingScene != null)
                {
                    string scene = _pendingScene;
                    _pendingScene = null;
                    LoadNow(scene);
                }
                Input.EndFrame();
            }
            finally
            {
                _inFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameDelta - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void SetMousePosition(Vector3 screenPos) => Input.mousePosition = screenPos;

        public static void PressMouse() => Input._pendingPress = true;

        public static void ReleaseMouse() => Input._pendingRelease = true;

        public static void PressKey(KeyCode key) => Input._pendingKeys.Add(key);

        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);

        public static void SendApplicationQuit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._awoken && !c._destroyed && c._gameObject.activeInHierarchy && !c._gameObject.IsAsset)
                {
                    Send(c, message, args);
                }
            }
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static Component AttachRaw(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            _components.Add(c);
            return c;
        }

        /// <summary>
        /// Unity completes a LoadScene on the next frame. Here a request made inside a frame loads
        /// at the end of that same Step, and one made outside a frame loads at once.
        /// </summary>
        internal static void RequestLoad(string name)
        {
            if (_inFrame)
            {
                _pendingScene = name;
            }
            else
            {
                LoadNow(name);
            }
        }

        private static void LoadNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' is not registered.");
            }
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && go.transform.parent == null && !go._dontDestroyOnLoad && !go._asset)
                {
                    DestroyGameObject(go);
                }
            }
            Resources.Clear();
            ActiveScene = name;
            _loading = true;
            try
            {
                _scenes[index].Value();
            }
            finally
            {
                _loading = false;
            }
            foreach (Component c in _components.ToArray())
            {
                Sync(c);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) =>
            _pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component of GameObject is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c._enabledCalled)
                {
                    c._enabledCalled = false;
                    Send(c, "OnDisable");
                }
                Coroutines.StopAll(c);
                if (c._awoken)
                {
                    Send(c, "OnDestroy");
                }
                c._destroyed = true;
                c._gameObject._components.Remove(c);
                _components.Remove(c);
            }
            else
            {
                // Any other Object is only flagged, where Unity calls OnDestroy on a destroyed
                // ScriptableObject.
                obj._destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            go._dying = true;
            SyncTree(go);
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g._components.ToArray())
                {
                    if (c._awoken && !c._destroyed)
                    {
                        Send(c, "OnDestroy");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g._components)
                {
                    c._destroyed = true;
                    Coroutines.StopAll(c);
                    _components.Remove(c);
                }
                g._destroyed = true;
                _objects.Remove(g);
            }
            go.transform._parent?._children.Remove(go.transform);
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform._children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        // Brings a component's messages in line with its state: Awake once when first live, OnEnable and
        // OnDisable as it turns on and off; coroutines stop when its object is inactive.
        internal static void Sync(Component c)
        {
            GameObject go = c._gameObject;
            if (c._destroyed || !go.activeInHierarchy || go.IsAsset)
            {
                if (c._enabledCalled)
                {
                    c._enabledCalled = false;
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour)
                {
                    Coroutines.StopAll(c);
                }
                return;
            }
            if (_loading)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
                if (c._destroyed || !go.activeInHierarchy)
                {
                    return;
                }
            }
            if (c.EnabledFlag && !c._enabledCalled)
            {
                c._enabledCalled = true;
                Send(c, "OnEnable");
            }
            else if (!c.EnabledFlag && c._enabledCalled)
            {
                c._enabledCalled = false;
                Send(c, "OnDisable");
            }
        }

        private static void StartIfNeeded(Component c)
        {
            if (c._enabledCalled && !c._started && !c._destroyed)
            {
                c._started = true;
                object result = Send(c, "Start");
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        private static object Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messages[(type, message)] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
