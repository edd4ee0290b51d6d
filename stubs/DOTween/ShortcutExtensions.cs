// Stand-in for DOTween's shortcuts (DG.Tweening): tweens on a Transform's scale and local position and a Material's alpha, and rewinding or killing a component's tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Linear, where DOTween's tweens default to the OutQuad ease.
        /// </summary>
        private static float Lerp(float a, float b, float k) { return a + (b - a) * k; }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 s = target.localScale;
            return new Tweener(target, duration, k => target.localScale =
                new Vector3(Lerp(s.x, endValue.x, k), Lerp(s.y, endValue.y, k), Lerp(s.z, endValue.z, k)));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float x = target.localPosition.x;
            return new Tweener(target, duration, k =>
            {
                Vector3 p = target.localPosition;
                p.x = Lerp(x, endValue, k);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float y = target.localPosition.y;
            return new Tweener(target, duration, k =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp(y, endValue, k);
                target.localPosition = p;
            });
        }

        public static int DORewind(this Component target) { return TweenRunner.Each(target, t => t.Rewind()); }

        /// <summary>
        /// Takes no complete argument, unlike DOTween's DOKill, whose complete defaults to false;
        /// with that default DOTween also kills the tweens without completing them.
        /// </summary>
        public static int DOKill(this Component target) { return TweenRunner.Each(target, TweenRunner.Remove); }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float a = target.color.a;
            return new Tweener(target, duration, k =>
            {
                Color c = target.color;
                c.a = Lerp(a, endValue, k);
                target.color = c;
            });
        }
    }
}
