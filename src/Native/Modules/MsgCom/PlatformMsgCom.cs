/*
 * Routes string messages between Unity and the platform layer. Outgoing messages go straight to
 * the platform implementation. Incoming ones arrive through the listener that Init installs and
 * are passed to the callbacks registered under that message name. Init must run before the
 * platform can deliver anything, and InitFinish then signals the platform side that Unity is
 * ready.
 */
using System.Collections.Generic;
using Code.Core.Native;
using UnityEngine;

namespace Native.Modules.MsgCom
{
    public class PlatformMsgCom: NativeModule<PlatformMsgCom,IPlatformMsgCom>
    {
        /// <summary>
        /// Maps a message name to its handlers in registration order; a handler added twice runs
        /// twice for each message.
        /// </summary>
        private static Dictionary<string, List<MsgComCallback>> _msgComCallbacks;
        private static IPlatformMsgCom _platformMsgCom;

        public override IPlatformMsgCom GetPlatformImp()
        {
            if (_platformMsgCom == null)
            {
                // Android is chosen unconditionally, and the static field makes this one object
                // shared by every component instance.
                _platformMsgCom = new PlatformMsgComAndroidImp();
            }

            return _platformMsgCom;
        }

        private static void SetListener(PlatformUnityComFunc platformUnityComFunc)
        {
            Instance.PlatformImp.SetListener(platformUnityComFunc);
        }

        public static void Init()
        {
            if (_msgComCallbacks == null)
            {
                // Created before the listener is installed, because the incoming handler indexes
                // this dictionary without a null check.
                _msgComCallbacks = new Dictionary<string, List<MsgComCallback>>();
            }

            SetListener(PlatformCallUnityMsgHandle);

        }

        public static void InitFinish()
        {
            Instance.PlatformImp.OnInit();       
        }
        
        public static void RegisterMsg(string msg, MsgComCallback callback)
        {
            if (_msgComCallbacks == null)
            {
                _msgComCallbacks = new Dictionary<string, List<MsgComCallback>>();
            }

            if (!_msgComCallbacks.ContainsKey(msg))
            {
                _msgComCallbacks.Add(msg, new List<MsgComCallback>());
            }
           
            // Duplicates are not filtered, so registering the same callback again makes it run
            // again for every message.
            _msgComCallbacks[msg].Add(callback);
        }
        
        public static void UnRegisterMsg(string msg, MsgComCallback callback)
        {
            if (_msgComCallbacks == null)
            {
                _msgComCallbacks = new Dictionary<string, List<MsgComCallback>>();
            }
            
            if (_msgComCallbacks.ContainsKey(msg))
            {
                // List.Remove drops only the first matching entry, so a handler registered twice
                // still runs once afterwards.
                _msgComCallbacks[msg]?.Remove(callback);
            }
        }
        
        public static void SendMsgToPlatform(string msg,string param)
        {
            Debug.Log("Unity SendToAndroidMsg "+msg+ " param " +param);
            Instance.PlatformImp.SendMsgToPlatform(msg,param);
        }
        
        private static void PlatformCallUnityMsgHandle(string msg,string param)
        {
            Debug.Log("Unity Got Msg "+msg+ " param " +param);
            
            // Message names with no registered handlers are ignored without any error.
            if (_msgComCallbacks.ContainsKey(msg))
            {
                // A copy is walked, so a handler that unregisters itself during dispatch skips no
                // other; handlers added during dispatch run from the next message.
                var callbacks = _msgComCallbacks[msg].ToArray();
                for (var i = 0; i < callbacks.Length; i++)
                {
                    callbacks[i](param);
                }
            }
        }


    }
}
