// Stand-in for UnityEngine.GUIStyle: only held in an inspector field; IMGUI is not run.
using System;

namespace UnityEngine
{
    [Serializable]
    public sealed class GUIStyle
    {
    }
}
