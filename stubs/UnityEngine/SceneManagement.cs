// Stand-in for Unity's scene manager: loads the scenes the host registered by name, at the end of the frame or asynchronously.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestSceneAsync(sceneName);
    }
}
