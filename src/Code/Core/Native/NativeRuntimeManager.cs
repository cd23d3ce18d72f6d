/*
 * Lazily creates one GameObject that survives scene loads and hosts MonoBehaviour modules, caching
 * at most one component per type for the generic Register. Init does its work only once: while
 * playing, it creates the module dictionary and the host object, then calls
 * NativeRuntimeHelper.Init. Configure then registers PlatformMsgCom. Both Register methods call
 * Init first, so callers need no separate setup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Code.Core.Native
{
    /// <summary>
    /// Native runtime manager, manage one MonoBehaviour to receive messages from base service.
    /// </summary>
    public static class NativeRuntimeManager
    {
        /// <summary>
        /// Read only when the host object is created, so changing it after Init leaves the existing
        /// object's name unchanged.
        /// </summary>
        public static string NativeMessageHandlerName = "NativeRuntimeManager";
        
        private static bool mIsInitialized = false;
        private static GameObject _managerObj;
        private static Dictionary<System.Type, MonoBehaviour> _modules;

        public static void Init()
        {
            if (!mIsInitialized)
            {
                if (Application.isPlaying)
                {
                    if (_modules == null)
                    {
                        _modules = new Dictionary<System.Type, MonoBehaviour>();
                    }
                
                    if (_managerObj == null)
                    {
                        _managerObj = new GameObject(NativeMessageHandlerName);
                        // Keeps the host and all its modules alive across scene loads.
                        GameObject.DontDestroyOnLoad(_managerObj);
                    }
                
                    NativeRuntimeHelper.Init();
                    
                    Debug.Log("NativeRuntimeManager runtime has been initialized.");
                }
                
                // Set before Configure so that the Init call inside Register returns at once
                // instead of recursing.
                mIsInitialized = true;
                Configure();
            }
        }

        /// <summary>
        /// Adds a component on every call and never reads or updates _modules, so calling it twice
        /// with one type adds two components.
        /// </summary>
        internal static void Register(System.Type t)
        {
            Init();
            _managerObj.AddComponent(t);
        }
        
        internal static T Register<T>() where T : MonoBehaviour
        {
            Init();

            // Checks the cache first, then reuses a component already on the host (for example one
            // added by Register(Type)), and adds one only if neither exists.
            if (_modules.ContainsKey(typeof(T)))
            {
                return _modules[typeof(T)] as T;
            }

            T module = _managerObj.GetComponent<T>();
            if (module == null)
            {
                module = _managerObj.AddComponent<T>();
            }
            _modules.Add(typeof(T), module);
            return module;
        }

        /// <summary>
        /// If the NativeRuntimeManager has been initialized.
        /// </summary>
        /// <returns>If the NativeRuntimeManager has been initialized.</returns>
        public static bool IsInitialized()
        {
            return mIsInitialized;
        }

        /// <summary>
        /// Enable Unity debugger log or not.
        /// </summary>
        /// <param name="isEnabled">switch value of log, bool type.</param>
        public static void EnableUnityDebugLog(bool isEnabled)
        {
            // Switches Unity's global logger, so it affects every Debug call, not just this class.
            Debug.unityLogger.logEnabled = isEnabled;
        }
        
        private static void Configure()
        {
            Register<global::Native.Modules.MsgCom.PlatformMsgCom>();
        }
    }
}
