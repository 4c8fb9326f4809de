// Stand-in for UnityEngine.SceneManagement: scenes are the builders that the host registered.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };

        // At the end of the frame, or at once outside a frame.
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}
