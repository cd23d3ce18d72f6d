using Code.Core.Native;

namespace Native.Modules.MsgCom
{
    public delegate void PlatformUnityComFunc(string msg, string param);

    public delegate void MsgComCallback(string param);

    /// <summary>
    /// Message channel between Unity and the platform it runs in.
    /// </summary>
    public interface IPlatformMsgCom : INativeImp
    {
        void OnInit();

        void SetListener(PlatformUnityComFunc platformUnityComFunc);

        void SendMsgToPlatform(string msg, string param);
    }
}
