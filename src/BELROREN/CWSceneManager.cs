using UnityEngine;
using UnityEngine.SceneManagement;
namespace BELROREN
{
    public static class CWSceneManager {

        /// <summary>
        /// Reloads the current scene
        /// </summary>
        public static void ReloadScene()
        {
            // Reloads by name in Single mode, so additively loaded scenes are unloaded as well.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Loads a scene by its name
        /// </summary>
        /// <param name="sceneName">Name of the scene to load</param>
        /// <param name="mode">Additive/single scene loading</param>
        /// <returns>True if scene was loaded, false otherwise</returns>
        public static bool LoadSceneByName(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // CanStreamedLevelBeLoaded only accepts scenes included in the build, so unknown names
            // return false instead of failing inside LoadScene.
            if (IsSceneValid(sceneName))
            {
                SceneManager.LoadScene(sceneName, mode);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a scene is a valid scene
        /// </summary>
        /// <param name="sceneName">The name of the scene to check</param>
        /// <returns>True if the scene is valid, false otherwise</returns>
        public static bool IsSceneValid(string sceneName)
        {
            return Application.CanStreamedLevelBeLoaded(sceneName);
        }

        /// <summary>
        /// Unloads a scene by its name
        /// </summary>
        /// <param name="sceneName">The name of the scene to unload</param>
        /// <returns>True if the scene was being unloaded, false otherwise</returns>
        public static bool UnloadScene(string sceneName)
        {
            Scene scene = SceneManager.GetSceneByName(sceneName);
            // GetSceneByName only finds scenes that are currently loaded. Any other name yields an
            // invalid Scene.
            if (scene.IsValid())
            {
                // Unloading is asynchronous and the operation is discarded, so true means only
                // that unloading started.
                SceneManager.UnloadSceneAsync(sceneName);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
