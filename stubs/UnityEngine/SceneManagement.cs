// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading through Engine's registered scene builders.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The load happens at the end of the current frame (Engine.LoadScene); isDone is true from then on.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
