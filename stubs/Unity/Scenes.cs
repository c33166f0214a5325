// Stand-in for the Unity engine (UnityEngine.SceneManagement): a build list that the host
// registers in Engine.Scenes; a load destroys all but the DontDestroyOnLoad objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Scene active = new Scene("", -1);
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));

        /// <summary>Holds at progress 0.9 until allowSceneActivation, then loads at the end of a frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation { scene = IndexOf(sceneName) };
            Engine.sceneOperations.Add(operation);
            return operation;
        }

        static int IndexOf(string sceneName) => Engine.Scenes.FindIndex(s => s.name == sceneName);

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene("", -1);
        }
    }
}
