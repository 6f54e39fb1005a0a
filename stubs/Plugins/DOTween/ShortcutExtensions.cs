// Stands in for DOTween (DG.Tweening): the Transform shortcuts that start, kill and complete tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            return new Tweener(target, () => target.position, v => target.position = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v =>
            {
                var pos = target.localPosition;
                pos.y = v.y;
                target.localPosition = pos;
            }, new Vector3(0, endValue, 0), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, true);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, true);
        }

        /// <summary>
        /// The complete argument is ignored here, so tweens are only killed; DOTween, given
        /// complete true, first sends them to their end values.
        /// </summary>
        public static int DOKill(this Transform target, bool complete = false)
        {
            return DOTweenComponent.ForTarget(target, t => t.Kill());
        }

        public static int DOComplete(this Transform target)
        {
            return DOTweenComponent.ForTarget(target, t => t.Complete());
        }
    }
}
