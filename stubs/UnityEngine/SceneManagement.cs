// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are what the host registered (Host.RegisterScene).
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { m_Name = Host.s_ActiveScene };
        // The load runs at the start of the next frame; the operation is done from then on.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Host.LoadSceneLater(sceneName, op);
            return op;
        }
    }
}
