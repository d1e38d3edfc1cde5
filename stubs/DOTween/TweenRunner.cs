// Stand-in for DOTween (DG.Tweening): the per-frame driver that advances every running tween.
namespace DG.Tweening
{
    public static class TweenRunner
    {
        public static void Tick(float deltaTime, float unscaledDeltaTime)
        {
        }

        public static void Reset()
        {
        }
    }
}
