/*
 * Generic base for native feature components: each concrete module type T gets its own lazily
 * registered singleton. The subclass supplies the platform implementation, which is created on
 * first use and then cached.
 */
using Code.Core.Native;
using UnityEngine;

namespace Code.Core.Native
{
    [DisallowMultipleComponent]
    public abstract class NativeModule <T,TImp>: MonoBehaviour where  T:MonoBehaviour where  TImp:INativeImp
    {
        /// <summary>
        /// Static per closed generic type, so every subclass keeps a separate instance.
        /// </summary>
        private static T _instance;
        
        private TImp imp;
        
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = NativeRuntimeManager.Register<T>();
                }
                return _instance;
            }
        }
        
        public abstract TImp GetPlatformImp();
        
        internal TImp PlatformImp
        {
            get
            {
                if (imp == null)
                {
                    // Called at most once per component while it returns a non-null value.
                    imp = GetPlatformImp();
                }
                return imp;
            }
        }

        internal string MessageHandlerName
        {
            get
            {
                return NativeRuntimeManager.NativeMessageHandlerName;
            }
        }
        
    }
}
