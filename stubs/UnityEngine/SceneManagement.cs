// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are what the host registered (Host.RegisterScene).
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
        public bool isLoaded => m_Name != null;
        public bool IsValid() => !string.IsNullOrEmpty(m_Name);
        public int buildIndex => -1;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { m_Name = name }, LoadSceneMode.Single);

        public static Scene GetActiveScene() => new Scene { m_Name = Host.s_ActiveScene };
        public static int sceneCount => 1;
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        // The load runs at the start of the next frame; the operation is done from then on.
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Host.LoadSceneLater(sceneName, op);
            return op;
        }
    }
}
