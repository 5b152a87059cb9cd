// A plain stand-in for the Unity engine, which these machines lack: scene loading over the build
// list that the host registers with Engine.AddScene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Replaces every loaded scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }

        /// <summary>Adds the scene over the next frames.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Engine.LoadSceneAsync(sceneBuildIndex); }

        /// <summary>Destroys the scene's objects over the next frames.</summary>
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Engine.UnloadSceneAsync(sceneBuildIndex); }
    }

    public static class SceneUtility
    {
        /// <summary>-1 when the path is not in the build list.</summary>
        public static int GetBuildIndexByScenePath(string scenePath) { return Engine.GetBuildIndex(scenePath); }
    }
}
