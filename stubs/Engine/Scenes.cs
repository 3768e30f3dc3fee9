// Stand-in for UnityEngine.SceneManagement: LoadScene asks the engine loop to load the named
// scene at the end of the frame; sceneLoaded fires once the scene's builder has run.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene { }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        internal static void SceneLoaded() => sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);

        internal static void ClearHandlers() => sceneLoaded = null;
    }
}

// The scripts import these two namespaces without using a type from them.
namespace UnityEngine.Animations { static class Imported { } }
namespace UnityEngine.Networking { static class Imported { } }
