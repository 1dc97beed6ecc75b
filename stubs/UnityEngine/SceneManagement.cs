// Stand-in for UnityEngine.SceneManagement: scenes registered by the host, loaded by index or name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return EngineHost.ActiveScene; }

        // The load happens at the end of the current frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.AtEndOfFrame(() => EngineHost.LoadSceneNow(sceneBuildIndex));
        }

        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation(sceneBuildIndex);
            op.Advance();
            return op;
        }

        private static int IndexOf(string sceneName)
        {
            foreach (var pair in EngineHost.scenes)
                if (pair.Value.Key == sceneName) return pair.Key;
            return -1;
        }

        internal static void Reset() { AsyncOperation.generation++; }
    }
}

namespace UnityEngine
{
    // Progress climbs to 0.9 over a few frames; the scene then loads when activation is allowed.
    public class AsyncOperation : YieldInstruction
    {
        internal static int generation;
        private readonly int sceneIndex;
        private readonly int born = generation;

        internal AsyncOperation(int sceneIndex) { this.sceneIndex = sceneIndex; }

        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Advance()
        {
            EngineHost.AtEndOfFrame(() =>
            {
                if (born != generation) return;
                if (progress < 0.9f)
                {
                    progress = Mathf.Min(0.9f, progress + 0.1f);
                    Advance();
                }
                else if (allowSceneActivation)
                {
                    progress = 1f;
                    isDone = true;
                    EngineHost.LoadSceneNow(sceneIndex);
                }
                else Advance();
            });
        }
    }
}
