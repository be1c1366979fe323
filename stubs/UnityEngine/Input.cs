// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        internal static bool _mouseHeld;
        internal static bool _mouseDown;
        internal static bool _mouseUp;
        internal static bool _pendingPress;
        internal static bool _pendingRelease;
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is reported in this stub, so any other button always gives false, unlike
        /// Unity, which also reports the right (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && _mouseUp;

        public static bool GetMouseButton(int button) => button == 0 && _mouseHeld;

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

        internal static void BeginFrame()
        {
            if (_pendingPress)
            {
                _mouseDown = true;
                _mouseHeld = true;
            }
            if (_pendingRelease)
            {
                _mouseUp = true;
                _mouseHeld = false;
            }
            _pendingPress = false;
            _pendingRelease = false;
            _keysDown.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            _mouseDown = false;
            _mouseUp = false;
            _keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            _mouseHeld = false;
            _pendingPress = false;
            _pendingRelease = false;
            _pendingKeys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
