/*
 * Declares message types for the Supyrb signal library, each fixing the argument types it carries;
 * SoundControlSignal, for example, pairs a SoundTrackType and a SoundOp with an object.
 */
using System;
using UnityEngine;
using Supyrb;

public class ARScanSignal: Signal<bool> 
{
    
}

public class TitlePadSignal : Signal<bool>
{
    
}

public class MainBgPadSignal : Signal<bool>
{
    
}

public class SoundControlSignal : Signal<SoundTrackType, SoundOp, UnityEngine.Object>
{
    
}

public class MuteMusicSignal : Signal<bool>
{
    
}

public class ChooseArSignal : Signal<int>
{
    
}

public class RecognizeArSignal : Signal<int ,string>
{
    
}

public class ChooseGameSignal : Signal<int>
{
    
}

public class ShowGuideSignal : Signal<bool>
{
    
}

public class AskWebCamSignal : Signal
{
    
}

public class WebCamSignal : Signal<Texture>
{
    
}
