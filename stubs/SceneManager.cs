// A plain stand-in for Unity's UnityEngine.SceneManagement: the host registers how a scene is
// built, and Engine loads it at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The host's builder of scene N's objects, as Unity loads them from its file.</summary>
        public static Action<int> sceneBuilder;
        internal static int? loading;
        internal static int active;

        public static Scene GetActiveScene() => new() { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) => loading = sceneBuildIndex;
    }
}
