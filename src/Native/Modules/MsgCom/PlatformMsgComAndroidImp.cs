/*
 * Android side of the message channel: messages go out as static calls on a Java class, and
 * incoming ones are received through a receiver object passed to Java. A Windows variant below
 * only logs each call.
 */
using Code.Core.Native;
using UnityEngine;

namespace Native.Modules.MsgCom
{
    public class PlatformMsgComAndroidImp: IPlatformMsgCom
    {
        #region Native Bridge Implementation
        private const string NATIVE_CLASS = "com.selronix.unity.UnityMsgCom";

        /// <summary>
        /// Static, so one receiver object is reused across SetListener calls and shared by all
        /// instances.
        /// </summary>
        private static AndroidCallUnityCom _callUnityCom;
        

        public void OnInit()
        {
            SendMsgToPlatform("OnInit", "");
        }
        
        public void SetAndroidCallUnityMsgCallback(PlatformUnityComFunc callback)
        {
            // Relies on SetListener having already created _callUnityCom.
            _callUnityCom.SetAndroidCallUnityMsgCallback(callback);
        }
        
        public void SendMsgToPlatform(string msg ,string param)
        {
            Debug.Log("unity SendToAndroidMsg "+msg + " NATIVE_CLASS " + NATIVE_CLASS);
            
            // Both strings reach Java as positional arguments, and a failed call is only logged by
            // AndroidBridge.
            AndroidBridge.CallStatic(NATIVE_CLASS, "SendToAndroidMsg", new object[] {
                msg,param
            });
        }

        public void SetListener(PlatformUnityComFunc platformUnityComFunc)
        {
            if (_callUnityCom == null ) 
            {
                _callUnityCom = new AndroidCallUnityCom();
            }
            
            _callUnityCom.SetAndroidCallUnityMsgCallback(platformUnityComFunc);
            
            // The callback is assigned before the receiver is passed to Java, so messages arriving
            // right after registration already have a handler.
            AndroidBridge.CallStatic(NATIVE_CLASS, "SetUnityReceiver", new object[] {
                _callUnityCom
            }); 
        }

        #endregion
        
    }

    public class PlatformMsgWindowsImp : IPlatformMsgCom
    {
        public void OnInit()
        {
            Debug.Log("OnInit");
          
        }

        public void SetListener(PlatformUnityComFunc platformUnityComFunc)
        {
            Debug.Log("SetListener");
        }

        public void SendMsgToPlatform(string msg,string param)
        {
            Debug.Log("SendMsgToPlatform" +msg+param);
        }
    }
}
