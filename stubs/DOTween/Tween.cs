// Stand-in for DOTween (DG.Tweening): a tween's options, timing, loops, callbacks and kill logic.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // The object the tween was made from (a Component); null for DOTween.To.
        public object target;

        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal int loops = 1;            // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal bool isSpeedBased;        // duration holds a speed (units per second) until the start
        internal bool ignoreTimeScale;

        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal bool active = true;
        private bool started;
        private float delayElapsed;
        private float elapsed;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        // Reads the start values (called once, when the delay is over).
        protected abstract void Startup();

        // Sets the animated value: factor 0 = start value, 1 = end value (may go beyond, e.g. Back eases or Incremental loops).
        protected abstract void Apply(float factor);

        // Distance from start to end, used to turn a speed into a duration for SetSpeedBased.
        protected abstract float Distance();

        // Kills the tween; with complete = true it first jumps to the end and fires OnComplete. OnKill always fires.
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete)
            {
                if (!started && !Start()) return;
                if (!Run(ApplyEnd)) return;
                Fire(onComplete);
                if (!active) return;
            }
            active = false;
            Fire(onKill);
        }

        internal void Advance(float deltaTime)
        {
            if (!active) return;
            if (TargetDestroyed())
            {
                Kill();
                return;
            }

            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay) return;
                deltaTime = delayElapsed - delay;
            }

            if (!started && !Start()) return;

            elapsed += deltaTime;
            bool infinite = loops < 0;

            if (duration <= 0f)
            {
                if (!infinite)
                {
                    Finish();
                    return;
                }
                if (Run(() => Evaluate(0, 1f))) Fire(onUpdate);
                return;
            }

            int loopIndex = (int)(elapsed / duration);
            if (!infinite && loopIndex >= loops)
            {
                Finish();
                return;
            }
            float localTime = (elapsed - loopIndex * duration) / duration;
            if (Run(() => Evaluate(loopIndex, localTime))) Fire(onUpdate);
        }

        // First update after the delay: capture start values, turn speed into duration, fire OnStart.
        private bool Start()
        {
            started = true;
            if (!Run(Startup)) return false;
            if (isSpeedBased)
            {
                float speed = duration;
                duration = speed > 0f ? Distance() / speed : 0f;
            }
            Fire(onStart);
            return active;
        }

        private void Finish()
        {
            if (!Run(ApplyEnd)) return;
            Fire(onUpdate);
            if (!active) return;
            Fire(onComplete);
            Kill();
        }

        private void ApplyEnd()
        {
            Evaluate(loops < 0 ? 0 : loops - 1, 1f);
        }

        private void Evaluate(int loopIndex, float localTime)
        {
            float position = localTime;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                position = 1f - position; // odd Yoyo loops play backwards
            }
            float eased = EaseCurves.Evaluate(ease, position);
            Apply(loopType == LoopType.Incremental ? loopIndex + eased : eased);
        }

        private bool TargetDestroyed()
        {
            return target is UnityEngine.Object unityObject && unityObject == null;
        }

        // Runs tween work; an exception is logged and kills the tween.
        private bool Run(Action work)
        {
            try
            {
                work();
                return active;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                Kill();
                return false;
            }
        }

        private void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                Kill();
            }
        }
    }

    /// <summary>
    /// Adds nothing here; DOTween's Tweener also offers ChangeEndValue and ChangeValues.
    /// </summary>
    public abstract class Tweener : Tween
    {
        protected Tweener(object target, float duration) : base(target, duration)
        {
        }
    }
}
