// Stand-in for the Unity engine's scene loading: the host builds each scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;

        /// <summary>
        /// Raised after a load; the host builds the objects of that scene.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Drops every object of the old scene and makes sceneBuildIndex the active scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Object.Live.Clear();
            active = new Scene { buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active);
        }
    }
}

namespace UnityEngine.UI
{
    // Lets 'using UnityEngine.UI;' resolve; nothing in it is called.
    internal class Nothing
    {
    }
}
