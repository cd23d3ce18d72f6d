// Stand-in for engine namespaces the scripts import and use nothing of: UnityEngine.Assertions, UnityEngine.PlayerLoop.
namespace UnityEngine.Assertions
{
    internal static class Assert
    {
    }
}

namespace UnityEngine.PlayerLoop
{
    internal struct Update
    {
    }
}
