using UnityEngine;

namespace Native.Modules.MsgCom
{
    /// <summary>
    /// The receiver handed to the Android side; each message it gets is passed to the callback.
    /// </summary>
    public class AndroidCallUnityCom : AndroidJavaProxy
    {
        private PlatformUnityComFunc _callback;

        public AndroidCallUnityCom() : base("com.selronix.unity.IAndroidCallUnity")
        {
        }

        public void SetAndroidCallUnityMsgCallback(PlatformUnityComFunc callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Called from Java with the message name and its parameter.
        /// </summary>
        public void AndroidCallUnityMsg(string msg, string param)
        {
            _callback?.Invoke(msg, param);
        }
    }
}
