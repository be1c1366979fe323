// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string productName { get; set; } = "Merge Game";

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
