/*
 * Wires the two buttons to dispatch ChooseArSignal or ChooseGameSignal with the configured id,
 * each followed by ShowGuideSignal(false). In Awake, when only one id is set (0 or more) and its
 * button is unassigned, that choice is made immediately.
 */
using UnityEngine;
using UnityEngine.UI;

using Supyrb;

public class StartScreen : MonoBehaviour {


    public Button arButton;
    public Button gameButton;

    public int ArId =-1;
    public int GameId = -1;

    private void Awake()
    {
        // An id below 0 leaves its button without a listener.
        if(ArId>=0 && arButton!=null)
             arButton.onClick.AddListener(ClickAr);
        if(GameId>=0 && gameButton!=null)
            gameButton.onClick.AddListener(ClickGame);

        if(ArId>=0 && arButton==null && GameId<0)
        {
            ClickAr();
        }

        if(GameId>=0 && gameButton==null && ArId<0)
        {
            ClickGame();
        }
    }

    public void ClickArDelay(float delay)
    {
        // Invoke looks the method up by name, so this string has to stay in step with ClickAr's
        // name.
        Invoke("ClickAr",delay);
    }

    public void ClickGameDelay(float delay)
    {
        Invoke("ClickGame",delay);
    }

    void ClickAr()
    {        
        Signals.Get<ChooseArSignal>().Dispatch(ArId);
        Signals.Get<ShowGuideSignal>().Dispatch(false);
    }

    void ClickGame()
    {
        Signals.Get<ChooseGameSignal>().Dispatch(GameId);
        Signals.Get<ShowGuideSignal>().Dispatch(false);
    }
}
