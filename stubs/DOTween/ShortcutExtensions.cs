// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on Transform, RectTransform, Graphic/Text, SpriteRenderer, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new RotateTween(target, endValue, duration, mode);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new ValueTween<Quaternion>(target, () => target.rotation, q => target.rotation = q, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        // Shakes the rotation by punch (degrees) and comes back to the start rotation.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new PunchRotationTween(target, punch, duration, vibrato, elasticity);
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new ValueTween<Vector2>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = snapping ? Snap(v) : v, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.y, y => { Vector2 p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new ValueTween<Vector2>(target, () => target.sizeDelta,
                v => target.sizeDelta = snapping ? Snap(v) : v, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        // ---- UI Graphic (Image, Text...) ----

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        // Tweens only the alpha; the colour channels stay whatever they are.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, false);
        }

        // Types endValue out over the current text.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            // Only the text and the duration are taken here, unlike DOTween, whose DOText also
            // takes richTextEnabled, scrambleMode and scrambleChars options.
            return new TextTween(target, endValue, duration);
        }

        // ---- SpriteRenderer ----

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, false);
        }

        // ---- Kill ----

        // Kills the tweens made from this component; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.KillByTarget(target, complete);
        }

        // ---- helpers ----

        private static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            DOSetter<float> set = snapping ? (x => setter(MathF.Round(x))) : setter;
            return new ValueTween<float>(target, getter, set, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        private static Tweener Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            DOSetter<Vector3> set = snapping ? (v => setter(new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)))) : setter;
            return new ValueTween<Vector3>(target, getter, set, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        private static Tweener ColorTween(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new ValueTween<Color>(target, getter, setter, endValue, duration, Lerps.Lerp, Lerps.Distance);
        }

        private static Vector2 Snap(Vector2 v)
        {
            return new Vector2(MathF.Round(v.x), MathF.Round(v.y));
        }
    }
}
