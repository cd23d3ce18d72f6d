/*
 * Broadcasts RecognizeArSignal with this component's arId and arScene whenever FoundAR is called.
 */
using UnityEngine;
using UnityEngine.Playables;

public class RecognizeAR : MonoBehaviour
{
    public int arId;
    public string arScene;

    public void FoundAR()
    {
        Supyrb.Signals.Get<RecognizeArSignal>().Dispatch(arId, arScene);
    }
}
