/*
 * Wraps Unity's JNI helpers so Java static and object methods can be called by class name, with
 * one AndroidJavaClass per name cached in a shared static pool. Each call wrapper resolves the
 * class through GetAndroidJavaClass and logs any exception as a warning instead of letting it
 * escape. Typed calls return the type's default value when they fail. UnityContext fetches the
 * current activity once and keeps it, for work such as posting to the UI thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Code.Core.Native
{
    public class AndroidBridge
    {
        /// <summary>
        /// Keyed by the fully qualified Java class name; entries are never removed, so each wrapper
        /// lives as long as the process.
        /// </summary>
        private static readonly Dictionary<string, AndroidJavaClass> _classPool = new Dictionary<string, AndroidJavaClass>();
        protected static AndroidJavaObject _context = null;
        internal static AndroidJavaObject UnityContext
        {
            get
            {
                if (_context == null)
                {
                    // The UnityPlayer class wrapper is disposed right after the field is read, but
                    // the activity object it returned is kept in _context for all later calls.
                    using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        _context = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return _context;
            }
        }

        public static AndroidJavaClass GetAndroidJavaClass(string className)
        {
            AndroidJavaClass ajc = null;
            try
            {
                if (_classPool.ContainsKey(className))
                {
                    ajc = _classPool[className];
                }
                else
                {
                    // If this constructor throws, the Add below is skipped, so a failed name is
                    // not cached and the next call tries again.
                    ajc = new AndroidJavaClass(className);
                    _classPool.Add(className, ajc);
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
                
            }
            // Null when construction failed; the wrappers below then throw on the null reference,
            // and that exception is caught and logged like any other.
            return ajc;
        }
        
        public static void CallStatic(string className, string methodName, params object[] args)
        {
            try
            {
                var ajc = GetAndroidJavaClass(className);
                ajc.CallStatic(methodName, args);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }
        }

        public static ReturnType CallStatic<ReturnType>(string className, string methodName, params object[] args)
        {
            try
            {
                var ajc = GetAndroidJavaClass(className);
               return ajc.CallStatic<ReturnType>(methodName, args);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }

            // Reached only after a logged failure, giving for example 0 for int or null for
            // string.
            return default(ReturnType);
        }

        public static void Call(string className, string methodName, params object[] args)
        {
            try
            {
                var ajc = GetAndroidJavaClass(className);
                ajc.Call(methodName, args);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }
        }
        
        public static ReturnType Call<ReturnType>(string className, string methodName, params object[] args)
        {
            try
            {
    
                var ajc = GetAndroidJavaClass(className);
               return ajc.Call<ReturnType>(methodName, args);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }
    
            return default(ReturnType);
        } 
        
        private static void RunOnMainThread(AndroidJavaClass ajc, string methodName, params object[] args )
        {
            // The runnable is handed to the activity's runOnUiThread, so the static call runs on
            // Android's UI thread rather than on the calling thread.
            UnityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                ajc.CallStatic(methodName, args);
            }));
        }

    }
}
