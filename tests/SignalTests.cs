/*
 * Checks that signals fetched through Signals.Get pass their dispatched arguments to their
 * listeners in dispatch order, and stop reaching a listener once it is removed.
 */
using System.Collections.Generic;
using Supyrb;
using UnityEngine;
using Xunit;

public class SignalTests : EngineTest
{
    [Fact]
    public void SignalsCarryTheirValuesToListenersUntilRemoved()
    {
        var heard = new List<string>();
        // The listener is kept in a variable so that the same delegate can be handed to
        // RemoveListener later.
        System.Action<int, string> onRecognize = (id, scene) => heard.Add(id + " " + scene);
        Signals.Get<TitlePadSignal>().AddListener(b => heard.Add("title " + b));
        Signals.Get<RecognizeArSignal>().AddListener(onRecognize);
        Signals.Get<AskWebCamSignal>().AddListener(() => heard.Add("ask"));
        Signals.Get<WebCamSignal>().AddListener(t => heard.Add("cam " + t.name));

        Signals.Get<TitlePadSignal>().Dispatch(true);
        Signals.Get<RecognizeArSignal>().Dispatch(3, "AR_3");
        Signals.Get<AskWebCamSignal>().Dispatch();
        Signals.Get<WebCamSignal>().Dispatch(new Texture { name = "front" });
        Signals.Get<ChooseArSignal>().Dispatch(5);
        Signals.Get<RecognizeArSignal>().RemoveListener(onRecognize);
        Signals.Get<RecognizeArSignal>().Dispatch(4, "AR_4");

        // Four entries rather than six: ChooseArSignal had no listener, and the second
        // RecognizeArSignal dispatch came after its only listener was removed.
        Assert.Equal(new[] { "title True", "3 AR_3", "ask", "cam front" }, heard);
    }
}
