// Stand-in for the Unity engine: scenes. No scene files exist here: a scene is a name and a build index, holding the
// GameObjects created while it is active. The build list comes from the setting ENGINE_BUILD_SCENES (names, comma
// separated; the first is loaded at start); a scene named that isn't in it is added at its end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        SceneManager.SceneData Data => SceneManager.scenes.TryGetValue(m_Handle, out var d) ? d : null;
        public int handle => m_Handle;
        public string name => Data?.name;
        /// <summary>
        /// The path here is always built from the scene name under one fixed folder; Unity gives
        /// the path of the scene asset itself.
        /// </summary>
        public string path => Data == null ? "" : "Assets/Scenes/" + Data.name + ".unity";
        public int buildIndex => Data?.buildIndex ?? -1;
        public bool isLoaded => Data?.loaded ?? false;
        public bool IsValid() => Data != null;
        /// <summary>
        /// For a scene that is not loaded, this stub returns whatever live root objects still carry
        /// its handle, often none, where Unity throws an ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return GameObject.all.Where(g => !g.destroyed && g.transform.parent == null && g.sceneHandle == h).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneData { public string name; public int buildIndex; public bool loaded; }

        internal static readonly Dictionary<int, SceneData> scenes = new Dictionary<int, SceneData>();
        static readonly List<string> buildScenes = (Environment.GetEnvironmentVariable("ENGINE_BUILD_SCENES") ?? "")
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        static readonly List<int> loadOrder = new List<int>();
        static int nextHandle = 1;
        internal static int ActiveHandle { get; private set; }
        internal static readonly int DontDestroyOnLoadHandle = -1;

        static SceneManager()
        {
            scenes[DontDestroyOnLoadHandle] = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            if (buildScenes.Count == 0) buildScenes.Add("Main");
            ActiveHandle = AddScene(buildScenes[0]);
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;


        static int AddScene(string name)
        {
            int index = buildScenes.IndexOf(name);
            // A name missing from the build list is appended here and the scene loads anyway,
            // where Unity refuses to load a scene that is not in the build settings and logs an
            // error.
            if (index < 0) { buildScenes.Add(name); index = buildScenes.Count - 1; }
            int handle = nextHandle++;
            scenes[handle] = new SceneData { name = name, buildIndex = index, loaded = true };
            loadOrder.Add(handle);
            return handle;
        }

        static string NameOf(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count) throw new ArgumentException($"Scene index {sceneBuildIndex} is out of the build list.");
            return buildScenes[sceneBuildIndex];
        }

        public static Scene GetActiveScene() => new Scene(ActiveHandle);
        public static Scene GetSceneAt(int index) => new Scene(loadOrder[index]);
        /// <summary>
        /// This matches the scene name only; Unity also accepts the scene's path here.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene(loadOrder.FirstOrDefault(h => scenes[h].name == name));
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(loadOrder.FirstOrDefault(h => scenes[h].buildIndex == buildIndex));

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.handle == DontDestroyOnLoadHandle) return false;
            var old = GetActiveScene();
            ActiveHandle = scene.handle;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            go.MoveToScene(scene.handle);
        }

        /// <summary>Loads the scene at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            op.work = () => Load(sceneName, mode);
            EngineLoop.pendingOperations.Add(op);
            return op;
        }

        static void Load(string name, LoadSceneMode mode)
        {
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
                foreach (int h in loadOrder.ToArray()) Unload(h);
            var scene = new Scene(AddScene(name));
            if (mode == LoadSceneMode.Single)
            {
                ActiveHandle = scene.handle;
                Time.LevelLoaded();
            }
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }

        static void Unload(int handle)
        {
            foreach (var root in new Scene(handle).GetRootGameObjects()) Object.DestroyImmediate(root);
            scenes[handle].loaded = false;
            loadOrder.Remove(handle);
            sceneUnloaded?.Invoke(new Scene(handle));
            scenes.Remove(handle);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded || loadOrder.Count <= 1) { Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported."); return null; }
            var op = new AsyncOperation();
            op.work = () =>
            {
                if (!scenes.ContainsKey(scene.handle)) return;
                bool wasActive = scene.handle == ActiveHandle;
                Unload(scene.handle);
                if (wasActive) SetActiveScene(new Scene(loadOrder[0]));
            };
            EngineLoop.pendingOperations.Add(op);
            return op;
        }
    }
}
