// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // The listeners are serialized, standing for the editor's persistent listeners: Instantiate copies
    // them and re-binds those whose target lies inside the copied tree.
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}
