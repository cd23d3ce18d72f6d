// Stand-in for UnityEngine.AddressableAssets.Addressables: assets the host registers by key, else files shipped in an Addressables folder beside the program; scenes through SceneManager; every handle completes on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
    }
}

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public InvalidKeyException(object key, Type type) : base("No Location found for Key=" + key + ", Type=" + type)
        {
        }
    }

    public static class Addressables
    {
        public enum MergeMode
        {
            UseFirst = 0,
            Union = 1,
            Intersection = 2
        }

        private sealed class Catalog : IResourceLocator
        {
        }

        private static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>();
        private static readonly Dictionary<string, long> s_DownloadSizes = new Dictionary<string, long>();
        private static readonly HashSet<string> s_Unreachable = new HashSet<string>();

        /// The shipped files: Addressables/&lt;key&gt;[.ext] beside the program.
        private static string Folder => Path.Combine(AppContext.BaseDirectory, "Addressables");

        /// Host side: adds an asset under a key (an address or a label); a key may hold several.
        public static void Register(string key, Object asset)
        {
            if (!s_Assets.TryGetValue(key, out List<Object> list))
            {
                s_Assets[key] = list = new List<Object>();
            }
            list.Add(asset);
        }

        /// Host side: the bytes GetDownloadSizeAsync reports for a key.
        public static void SetDownloadSize(string key, long bytes)
        {
            s_DownloadSizes[key] = bytes;
        }

        /// Host side: loads of the key fail, as a remote asset's do while the network is down.
        public static void SetUnreachable(string key)
        {
            s_Unreachable.Add(key);
        }

        internal static void Reset()
        {
            s_Assets.Clear();
            s_DownloadSizes.Clear();
            s_Unreachable.Clear();
        }

        /// Does the work on the next frame and completes with its result or error; an
        /// auto-released handle turns invalid once its Completed handlers have run.
        private static AsyncOperationHandle<T> Start<T>(Func<(object result, Exception error)> work, long totalBytes = 0, bool autoRelease = false)
        {
            var op = new AsyncOp { totalBytes = totalBytes, autoRelease = autoRelease };
            EngineLoop.NextFrame(() =>
            {
                (object result, Exception error) outcome;
                try
                {
                    outcome = work();
                }
                catch (Exception e)
                {
                    outcome = (null, e);
                }
                op.Complete(outcome.result, outcome.error);
            });
            return new AsyncOperationHandle<T>(op);
        }

        public static AsyncOperationHandle<IResourceLocator> InitializeAsync()
        {
            return Start<IResourceLocator>(() => (new Catalog(), null));
        }

        /// No catalog changes: the list is empty.
        public static AsyncOperationHandle<List<string>> CheckForCatalogUpdates(bool autoReleaseHandle = true)
        {
            return Start<List<string>>(() => (new List<string>(), null), 0, autoReleaseHandle);
        }

        public static AsyncOperationHandle<List<IResourceLocator>> UpdateCatalogs(IEnumerable<string> catalogs = null, bool autoReleaseHandle = true)
        {
            return Start<List<IResourceLocator>>(() => (new List<IResourceLocator> { new Catalog() }, null), 0, autoReleaseHandle);
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string name = key?.ToString();
            return Start<TObject>(() =>
            {
                if (s_Unreachable.Contains(name))
                {
                    return (null, new Exception("Unable to load " + name + ": the network is unavailable"));
                }
                Object asset = Find(name, typeof(TObject)).FirstOrDefault();
                return asset != null ? (asset, null) : (null, new InvalidKeyException(key, typeof(TObject)));
            }, ShippedSize(name));
        }

        /// Every asset of each key, merged as the mode says; the callback sees each in turn.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            List<string> names = keys.Cast<object>().Select(k => k?.ToString()).ToList();
            return Start<IList<TObject>>(() =>
            {
                List<Object> merged = null;
                foreach (string name in names)
                {
                    List<Object> found = Find(name, typeof(TObject));
                    if (merged == null)
                    {
                        merged = found;
                    }
                    else if (mode == MergeMode.Union)
                    {
                        merged = merged.Union(found).ToList();
                    }
                    else if (mode == MergeMode.Intersection)
                    {
                        merged = merged.Intersect(found).ToList();
                    }
                    if (mode == MergeMode.UseFirst && merged.Count > 0)
                    {
                        break;
                    }
                }
                if (merged == null || merged.Count == 0)
                {
                    return (null, new InvalidKeyException(string.Join(", ", names), typeof(TObject)));
                }
                var results = merged.Cast<TObject>().ToList();
                results.ForEach(r => callback?.Invoke(r));
                return (results, null);
            }, names.Sum(ShippedSize));
        }

        /// The host's size for the key, else the size of its shipped file; 0 for a registered asset.
        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            string name = key?.ToString();
            return Start<long>(() =>
            {
                if (s_DownloadSizes.TryGetValue(name, out long size))
                {
                    return (size, null);
                }
                if (ShippedFile(name) != null)
                {
                    return (ShippedSize(name), null);
                }
                return s_Assets.ContainsKey(name) ? (0L, null) : (0L, new InvalidKeyException(key, typeof(object)));
            });
        }

        /// Loads the host-registered scene of that name through SceneManager. With activateOnLoad
        /// false the handle completes once loaded to 90% and the scene waits for ActivateAsync.
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            string name = key?.ToString();
            if (!SceneManager.Exists(name))
            {
                return Start<SceneInstance>(() => (null, new InvalidKeyException(key, typeof(SceneInstance))));
            }
            var load = new SceneLoad();
            var op = new AsyncOp();
            load.operation = SceneManager.LoadAsync(name, loadMode, 2);
            load.operation.allowSceneActivation = activateOnLoad;
            op.progress = () => load.operation.progress;
            var instance = new SceneInstance { m_Load = load };
            if (activateOnLoad)
            {
                load.operation.completed += _ => op.Complete(instance, null);
            }
            else
            {
                Action poll = null;
                poll = () =>
                {
                    if (load.operation.progress >= 0.9f)
                    {
                        op.Complete(instance, null);
                    }
                    else
                    {
                        EngineLoop.NextFrame(poll);
                    }
                };
                EngineLoop.NextFrame(poll);
            }
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (!handle.IsValid())
            {
                Debug.LogError("Addressables.Release was called on an invalid handle.");
                return;
            }
            handle.m_Op.released = true;
        }

        /// The registered assets of the key that are of the type, else the shipped file loaded as
        /// that type (and registered, so later loads get the same object).
        private static List<Object> Find(string key, Type type)
        {
            var found = new List<Object>();
            if (key == null)
            {
                return found;
            }
            if (s_Assets.TryGetValue(key, out List<Object> list))
            {
                found.AddRange(list.Where(a => a != null && type.IsInstanceOfType(a)));
            }
            if (found.Count == 0)
            {
                Object asset = LoadShipped(key, type);
                if (asset != null)
                {
                    Register(key, asset);
                    found.Add(asset);
                }
            }
            return found;
        }

        private static string ShippedFile(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            string folder = Path.Combine(Folder, Path.GetDirectoryName(key) ?? "");
            string name = Path.GetFileName(key);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            return Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name);
        }

        private static long ShippedSize(string key)
        {
            string file = ShippedFile(key);
            return file == null ? 0 : new FileInfo(file).Length;
        }

        /// Text as a TextAsset (.bytes and .zip files keep their bytes); a .json file as a
        /// ScriptableObject of the type asked for.
        private static Object LoadShipped(string key, Type type)
        {
            string file = ShippedFile(key);
            if (file == null)
            {
                return null;
            }
            string extension = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                asset = extension == ".bytes" || extension == ".zip" ? new TextAsset(File.ReadAllBytes(file)) : new TextAsset(File.ReadAllText(file));
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && extension == ".json")
            {
                asset = (Object)Activator.CreateInstance(type, true);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(key);
            }
            return asset;
        }
    }
}
