// Stand-in for the Unity engine's scene manager: a scene is a builder the host registered under a
// name; loading runs it (Single first destroys everything not kept by DontDestroyOnLoad). Loading
// is done at once, and unloading destroys the scene's root objects; there are no scene files.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;

        /// <summary>
        /// Valid while the scene is loaded.
        /// </summary>
        public bool IsValid()
        {
            return name != null && SceneManager.s_loaded.Contains(name);
        }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_loaded = new List<string>();
        internal static string s_active;

        public static Scene GetActiveScene()
        {
            return new Scene { name = s_active };
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = s_loaded.Contains(name) ? name : null };
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Action build;
            if (!s_scenes.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Engine.Roots())
                {
                    if (!root.m_kept)
                    {
                        Engine.DestroyNow(root);
                    }
                }
                s_loaded.Clear();
                s_active = sceneName;
            }
            s_loaded.Add(sceneName);
            Engine.Build(sceneName, build);
        }

        public static void UnloadSceneAsync(string sceneName)
        {
            foreach (GameObject root in Engine.Roots())
            {
                if (root.m_scene == sceneName && !root.m_kept)
                {
                    Object.Destroy(root);
                }
            }
            s_loaded.Remove(sceneName);
        }
    }
}
