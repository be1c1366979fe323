// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        internal virtual bool EnabledFlag => true;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            _gameObject.GetComponentInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) =>
            _gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EngineHost.Sync(this);
                }
            }
        }

        internal override bool EnabledFlag => _enabled;

        public bool isActiveAndEnabled => _enabledCalled;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only the IEnumerator form exists here, while Unity can also start and stop a coroutine
        /// by method name.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_destroyed || !gameObject.activeInHierarchy || gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine, null);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, null, routine);

        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public static void print(object message) => Debug.Log(message);
    }
}
