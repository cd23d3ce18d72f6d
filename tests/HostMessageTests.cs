/*
 * Checks the message bridge between the Android host and Unity in both directions. Init must
 * create a persistent manager object and hand a receiver proxy to the Java class. Messages the
 * host sends through that proxy then reach handlers registered by name, and messages Unity sends
 * go out as calls to the Java class. Each test calls Init or InitFinish itself before using the
 * bridge.
 */
using System.Collections.Generic;
using System.Linq;
using Native.Modules.MsgCom;
using UnityEngine;
using Xunit;

public class HostMessageTests : EngineTest
{
    /// <summary>
    /// Java class name used to pick out, from all recorded Java calls, the ones that belong to the
    /// bridge.
    /// </summary>
    private const string JavaClass = "com.selronix.unity.UnityMsgCom";

    [Fact]
    public void LauncherMessageReachesTheHandlersOfItsNameInOrder()
    {
        PlatformMsgCom.Init();
        GameObject manager = GameObject.Find("NativeRuntimeManager");
        Assert.Equal("DontDestroyOnLoad", manager.scene.name);
        Assert.NotNull(manager.GetComponent<PlatformMsgCom>());
        // Single fails unless exactly one SetUnityReceiver call was recorded. Its first argument
        // is the proxy the host would call back into, so invoking it stands in for a message from
        // the launcher.
        var receiver = (AndroidJavaProxy)AndroidJavaObject.calls.Single(c => c.className == JavaClass && c.methodName == "SetUnityReceiver").args[0];

        var heard = new List<string>();
        // Kept in a variable so the very same delegate instance can be passed to UnRegisterMsg
        // later.
        MsgComCallback second = p => heard.Add("second " + p);
        PlatformMsgCom.RegisterMsg("OpenAr", p => heard.Add("first " + p));
        PlatformMsgCom.RegisterMsg("OpenAr", second);
        PlatformMsgCom.RegisterMsg("Other", p => heard.Add("other " + p));
        // Handlers run in registration order, and the "Other" handler must not hear an "OpenAr"
        // message.
        receiver.Invoke("AndroidCallUnityMsg", new object[] { "OpenAr", "AR_3" });
        Assert.Equal(new[] { "first AR_3", "second AR_3" }, heard);

        PlatformMsgCom.UnRegisterMsg("OpenAr", second);
        receiver.Invoke("AndroidCallUnityMsg", new object[] { "OpenAr", "AR_5" });
        // A name with no handlers must be ignored without throwing and without adding anything to
        // the list.
        receiver.Invoke("AndroidCallUnityMsg", new object[] { "Unknown", "x" });
        Assert.Equal(new[] { "first AR_3", "second AR_3", "first AR_5" }, heard);
    }

    [Fact]
    public void AHandlerThatUnregistersItselfLeavesTheNextOneRunning()
    {
        PlatformMsgCom.Init();
        var heard = new List<string>();
        // Assigned null first so the lambda can refer to itself when it unregisters.
        MsgComCallback once = null;
        once = p =>
        {
            heard.Add("once " + p);
            PlatformMsgCom.UnRegisterMsg("OpenAr", once);
        };
        PlatformMsgCom.RegisterMsg("OpenAr", once);
        PlatformMsgCom.RegisterMsg("OpenAr", p => heard.Add("next " + p));
        // Unregistering during dispatch must not make the next handler of the same name be
        // skipped. The first message reaches both handlers and the second reaches only "next".
        Host.Receiver().Invoke("AndroidCallUnityMsg", new object[] { "OpenAr", "AR_3" });
        Host.Receiver().Invoke("AndroidCallUnityMsg", new object[] { "OpenAr", "AR_5" });
        Assert.Equal(new[] { "once AR_3", "next AR_3", "next AR_5" }, heard);
    }

    [Fact]
    public void UnityMessagesReachTheLauncherWithTheirParameter()
    {
        // InitFinish must send "OnInit" with an empty parameter before anything else, which is why
        // two calls are expected.
        PlatformMsgCom.InitFinish();
        PlatformMsgCom.SendMsgToPlatform("Quit", "com.example.launcher");
        // Joining each call's arguments with "|" turns an empty or null parameter into nothing
        // after the bar, e.g. "OnInit|".
        var sent = AndroidJavaObject.calls.Where(c => c.className == JavaClass && c.methodName == "SendToAndroidMsg").Select(c => string.Join("|", c.args)).ToArray();
        Assert.Equal(new[] { "OnInit|", "Quit|com.example.launcher" }, sent);
    }
}
