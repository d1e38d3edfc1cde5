// Stand-in for DOTween (DG.Tweening): the per-frame driver that advances every running tween.
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class TweenRunner
    {
        // Running tweens in creation order (a tween made earlier updates earlier in the same frame).
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // Called by the engine once per frame, after Update and coroutines.
        public static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (tweens.Count == 0) return;

            // Work on a copy: callbacks may create or kill tweens while we go.
            // Tweens created during this tick start moving on the next tick.
            Tween[] running = tweens.ToArray();
            foreach (Tween tween in running)
            {
                if (!tween.active) continue;
                tween.Advance(tween.ignoreTimeScale ? unscaledDeltaTime : deltaTime);
            }
            RemoveDead();
        }

        // For the host: kill every tween without firing any callback.
        public static void Reset()
        {
            foreach (Tween tween in tweens)
            {
                tween.active = false;
            }
            tweens.Clear();
        }

        internal static int KillByTarget(object target, bool complete)
        {
            if (target == null) return 0;
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    killed++;
                }
            }
            RemoveDead();
            return killed;
        }

        private static void RemoveDead()
        {
            tweens.RemoveAll(t => !t.active);
        }
    }
}
