// Stand-in for DOTween: placeholder until the tween engine lands.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
        }

        public static void Clear(bool destroy = false)
        {
        }
    }
}
