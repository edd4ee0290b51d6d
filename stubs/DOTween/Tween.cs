// Stand-in for DOTween (DG.Tweening): linear tweens driven by the frame loop, with loops and a completion callback.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    // Every ease moves linearly here.
    public enum Ease { Unset, Linear }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal Action<float> apply;      // sets the target at a fraction 0..1 from start to end
        internal float duration;
        internal int loops = 1;            // -1: forever
        internal LoopType loopType;
        internal TweenCallback onComplete;
        private float elapsed;
        private int loopsDone;

        // Advances by dt; false once the tween is over (completed or its target destroyed).
        internal bool Advance(float dt)
        {
            if (target == null) return false;
            elapsed += dt;
            while (elapsed >= duration)
            {
                apply(Backward ? 0f : 1f);
                loopsDone++;
                if (loops != -1 && loopsDone >= loops)
                {
                    if (onComplete != null) onComplete();
                    return false;
                }
                if (duration <= 0f) return true;
                elapsed -= duration;
            }
            float k = elapsed / duration;
            apply(Backward ? 1f - k : k);
            return true;
        }

        internal void Rewind()
        {
            elapsed = 0f;
            loopsDone = 0;
            apply(0f);
        }

        private bool Backward { get { return loopType == LoopType.Yoyo && loopsDone % 2 == 1; } }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
