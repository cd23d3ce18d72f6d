// Stand-in for E7.NotchSolution.NotchSolutionUtility: the shared event raised when the safe area is worked out again.
using UnityEngine.Events;

namespace E7.NotchSolution
{
    // Nothing here watches the screen: the host raises OnUpdateSafeRect.Invoke() when it changes the
    // safe area, as the library does when it recomputes it.
    public static class NotchSolutionUtility
    {
        public static UnityEvent OnUpdateSafeRect = new UnityEvent();

        internal static void Reset()
        {
            OnUpdateSafeRect = new UnityEvent();
        }
    }
}
