using UnityEngine;
using UnityEngine.SceneManagement;

namespace Utility.Scene
{
    /// <summary>
    /// Loads and queries scenes by name over UnityEngine.SceneManagement. Kept across scene loads;
    /// a copy arriving with a later scene removes itself, so the first one stays.
    /// </summary>
    public class SceneManager : SingletonMonoBehaviour<SceneManager>
    {
        void Awake()
        {
            if (Instance != this)
            {
                Destroy(this);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Replaces every loaded scene (but the kept objects) with the named one.
        /// </summary>
        public void LoadScene(string sceneName)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Loads the named scene beside the ones already loaded.
        /// </summary>
        public void AddScene(string sceneName)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        public bool IsLoadedScene(string sceneName)
        {
            return UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName).isLoaded;
        }

        public string GetActiveSceneName()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
    }
}
