// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() =>
            new Scene { name = EngineHost.ActiveScene, buildIndex = EngineHost.SceneIndex(EngineHost.ActiveScene) };

        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);

        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(EngineHost.SceneName(sceneBuildIndex));
    }
}
