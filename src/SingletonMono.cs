using System.Linq;
using UnityEngine;

/// <summary>
/// The first instance found or created becomes the persistent instance; later ones are merged and
/// destroyed.
/// </summary>
public class SingletonMono<T> : MonoBehaviour, ISingleton
    where T : MonoBehaviour, ISingleton
{
    #region "Singleton Stuff"

    private static T _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    private bool isDuplicateInstance;
    private bool initialized;

    public static bool HasInstance => _instance != null;

    public static T Instance
    {
        get
        {
            // Outside play mode the quitting flag resets so editor access can create the instance
            // again.
            if (!Application.isPlaying)
            {
                applicationIsQuitting = false;
            }
            // After the instance has been destroyed, no new object is created; the stored value,
            // now null, is returned.
            if (applicationIsQuitting)
            {
                return _instance;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    // Search for existing instance.
                    var instances = FindObjectsOfType(typeof(T)).Where(o => o != null);

                    if (instances.Any())
                    {
                        // Search for existing instance.
                        _instance = (T)instances.ElementAt(0);
                    }
                    else
                    {
                        // Create new instance if one doesn't already exist.
                        GameObject go = new GameObject(typeof(T).FullName);
                        T created = go.AddComponent<T>();
                        // AddComponent runs Awake, whose read of Instance has already found and
                        // initialised the new object.
                        if (_instance != null)
                        {
                            return _instance;
                        }
                        _instance = created;
                    }

                    // Runs only when the instance is first found or created, so every path to
                    // Instance triggers initialisation once.
                    _instance.OnSingletonInit();
                }
                
                return _instance;
            }
        }
    }

    public virtual void Awake()
    {
        T instance = Instance;
        lock (_lock)
        {
            if (instance == null)
            {
                Debug.LogError("Singleton.Awake : instance was null. Please report this error message.");
            }
            // We are doing this to make sure that only one instance is ever added to the scene.
            else if (this.GetInstanceID() != (instance).GetInstanceID())
            {
                // Merge double loaded
                instance.MergeDoubleLoaded(this);
                // Clean up memory.
                isDuplicateInstance = true;
                // Destruction is deferred to the next Invoke tick; isDuplicateInstance keeps
                // OnDestroy from clearing the real instance.
                Invoke(nameof(DestroySelf), 0);
                return;
            }

            // Keeps the single instance across scene loads, which SceneMgr depends on.
            DontDestroyOnLoad(Instance);
        }
    }

    public virtual void OnSingletonInit() {}

    public virtual void MergeDoubleLoaded(ISingleton newInstance){}

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    // When Unity quits, it destroys objects in a random order.
    // In principle, a Singleton is only destroyed when application quits.
    // If any script calls Instance after it have been destroyed, 
    //   it will create a buggy ghost object that will stay on the Editor scene
    //   even after stopping playing the Application. Really bad!
    // So, this was made to be sure we're not creating that buggy ghost object.
    virtual protected void OnDestroy() {
        lock (_lock)
        {
            if (Application.isPlaying && !isDuplicateInstance)
            {
                // A destroyed primary blocks recreation for the rest of play, including on scene
                // changes.
                applicationIsQuitting = true;
                _instance = null;
            }
        }
    }

    #endregion

    /// <summary>
    /// Only the first call sets the flag; overrides that call base and continue still run their own
    /// code every time.
    /// </summary>
    public virtual void Init()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;
    }
}
