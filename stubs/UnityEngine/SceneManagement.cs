// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by name; loading, unloading, the active scene and their events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal class SceneData
    {
        public string name;
        public bool isLoaded;
        public readonly List<GameObject> m_Roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal SceneData Data;

        internal Scene(SceneData data)
        {
            Data = data;
        }

        public string name => Data?.name;

        public bool isLoaded => Data != null && Data.isLoaded;

        public bool IsValid()
        {
            return Data != null;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.Data == b.Data;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.Data != b.Data;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s == this;
        }

        public override int GetHashCode()
        {
            return Data?.GetHashCode() ?? 0;
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static SceneData s_Active;
        private static SceneData s_Building;
        private static SceneData s_DontDestroy;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            Reset();
        }

        /// Host side: registers the builder that makes a scene's objects when it loads.
        public static void AddScene(string name, Action build)
        {
            s_Builders[name] = build;
        }

        internal static bool Exists(string name)
        {
            return s_Builders.ContainsKey(name);
        }

        internal static Scene SceneForNewObjects => new Scene(s_Building ?? s_Active);

        internal static Scene DontDestroyOnLoadScene => new Scene(s_DontDestroy);

        internal static void Reset()
        {
            s_Builders.Clear();
            s_Loaded.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            s_Building = null;
            s_DontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            s_Active = new SceneData { name = "Untitled", isLoaded = true };
            s_Loaded.Add(s_Active);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !s_Loaded.Contains(scene.Data))
            {
                return false;
            }
            Scene previous = GetActiveScene();
            s_Active = scene.Data;
            if (previous != scene)
            {
                activeSceneChanged?.Invoke(previous, scene);
            }
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_Loaded.FirstOrDefault(s => s.name == name));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadAsync(sceneName, mode, 1);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The load always takes at least two frames in this stub, while in Unity its length
            // depends on the scene's content.
            return LoadAsync(sceneName, mode, 2);
        }

        /// Loads over the given number of frames; held at 90% while scene activation is not allowed.
        internal static AsyncOperation LoadAsync(string sceneName, LoadSceneMode mode, int frames)
        {
            if (!Exists(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var operation = new AsyncOperation();
            int frame = 0;
            Action step = null;
            step = () =>
            {
                frame++;
                operation.progress = Mathf.Min(0.9f, 0.9f * frame / frames);
                if (frame < frames || !operation.allowSceneActivation)
                {
                    EngineLoop.NextFrame(step);
                    return;
                }
                Load(sceneName, mode);
                operation.Complete();
            };
            EngineLoop.NextFrame(step);
            return operation;
        }

        private static Scene Load(string sceneName, LoadSceneMode mode)
        {
            var unloaded = new List<SceneData>();
            if (mode == LoadSceneMode.Single)
            {
                unloaded.AddRange(s_Loaded);
                foreach (SceneData old in unloaded)
                {
                    DestroyScene(old);
                }
            }
            var data = new SceneData { name = sceneName, isLoaded = true };
            s_Loaded.Add(data);
            s_Building = data;
            try
            {
                EngineLoop.Build(s_Builders[sceneName]);
            }
            finally
            {
                s_Building = null;
            }
            var scene = new Scene(data);
            foreach (SceneData old in unloaded)
            {
                sceneUnloaded?.Invoke(new Scene(old));
            }
            if (mode == LoadSceneMode.Single)
            {
                Scene previous = GetActiveScene();
                s_Active = data;
                activeSceneChanged?.Invoke(previous, scene);
            }
            sceneLoaded?.Invoke(scene, mode);
            return scene;
        }

        private static void DestroyScene(SceneData data)
        {
            foreach (GameObject root in data.m_Roots.ToArray())
            {
                if (root)
                {
                    EngineLoop.DestroyNow(root);
                }
            }
            data.isLoaded = false;
            s_Loaded.Remove(data);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded || s_Loaded.Count < 2)
            {
                Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported.");
                return null;
            }
            var operation = new AsyncOperation();
            EngineLoop.NextFrame(() =>
            {
                DestroyScene(scene.Data);
                if (s_Active == scene.Data)
                {
                    s_Active = s_Loaded[0];
                    activeSceneChanged?.Invoke(scene, GetActiveScene());
                }
                sceneUnloaded?.Invoke(scene);
                operation.Complete();
            });
            return operation;
        }
    }
}
