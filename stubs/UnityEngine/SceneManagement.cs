// Stand-in for the engine's scene list (UnityEngine.SceneManagement): the names of the loaded scenes.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public bool IsValid()
        {
            return name != null;
        }
    }

    public static class SceneManager
    {
        internal static readonly List<string> Loaded = new List<string>();

        public static int sceneCount => Loaded.Count;

        public static Scene GetSceneAt(int index)
        {
            return new Scene { name = Loaded[index] };
        }

        public static Scene GetSceneByName(string name)
        {
            return Loaded.Contains(name) ? new Scene { name = name } : new Scene();
        }

        /// <summary>
        /// Loads the scene in place of every loaded one.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Loaded.Clear();
            Loaded.Add(sceneName);
        }
    }
}
