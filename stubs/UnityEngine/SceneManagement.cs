// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading through Engine's registered scene builders.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the current frame (Engine.LoadScene); isDone is true from then on.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
