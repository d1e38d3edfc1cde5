// Stand-in for DOTween (DG.Tweening): the static DOTween entry points (generic To tweens, Kill by target).
namespace DG.Tweening
{
    public static class DOTween
    {
        // Tweens a float reached through getter/setter. The tween has no target.
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTween<float>(null, getter, setter, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        // Tweens an int reached through getter/setter (values are rounded).
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTween<int>(null, getter, setter, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        // Kills every tween whose target is targetOrId; returns how many were killed.
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenRunner.KillByTarget(targetOrId, complete);
        }
    }
}
