// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the host (Engine.SceneBuilder).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        // Single mode, at the start of the next frame: every object not kept by DontDestroyOnLoad is destroyed
        // (OnDestroy runs), then Engine.SceneBuilder builds the named scene.
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
    }
}
