// Stand-in for UnityEngine.SceneManagement (Unity can't run here): named scenes built by the host's registered
// builders. A load completes at the end of the frame (at once outside a frame); a single load destroys every object
// but the DontDestroyOnLoad ones, an additive load keeps them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name => SceneManager.Info(handle)?.name;
        public bool isLoaded => SceneManager.Info(handle)?.loaded ?? false;
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo { public int handle; public string name; public bool loaded; }

        static readonly List<SceneInfo> loaded = new List<SceneInfo>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
        static int nextHandle = 1;
        internal static int activeSceneHandle, buildingSceneHandle, dontDestroyHandle = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() { ResetScenes(); }

        internal static SceneInfo Info(int handle) => handle == dontDestroyHandle
            ? new SceneInfo { handle = handle, name = "DontDestroyOnLoad", loaded = true }
            : loaded.FirstOrDefault(s => s.handle == handle);

        internal static void ResetScenes()
        {
            loaded.Clear(); pending.Clear();
            var s = new SceneInfo { handle = nextHandle++, name = "", loaded = true };
            loaded.Add(s);
            activeSceneHandle = buildingSceneHandle = s.handle;
            sceneLoaded = null;
        }

        public static Scene GetActiveScene() => new Scene(activeSceneHandle);
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name)?.handle ?? 0);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineHost.inFrame) pending.Add((sceneName, mode));
            else Load(sceneName, mode);
        }
        internal static void RunPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode) = pending[0];
                pending.RemoveAt(0);
                Load(name, mode);
            }
        }

        static void Unload(SceneInfo s)
        {
            foreach (var g in EngineHost.objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.template && g.sceneHandle == s.handle) EngineHost.DestroyNow(g);
            s.loaded = false;
            loaded.Remove(s);
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) Unload(s);
            var info = new SceneInfo { handle = nextHandle++, name = name, loaded = false };
            loaded.Add(info);
            int prevBuilding = buildingSceneHandle;
            buildingSceneHandle = info.handle;
            if (mode == LoadSceneMode.Single) activeSceneHandle = info.handle;
            // A name with no registered builder still loads here as an empty scene with that name
            // and raises sceneLoaded, unlike Unity, which logs an error and loads nothing when a
            // scene is not in the build.
            try { if (EngineHost.scenes.TryGetValue(name, out var build)) build(); }
            finally { buildingSceneHandle = mode == LoadSceneMode.Single ? info.handle : prevBuilding; }
            info.loaded = true;
            sceneLoaded?.Invoke(new Scene(info.handle), mode);
        }
    }
}
