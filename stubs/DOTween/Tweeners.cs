// Stand-in for DOTween (DG.Tweening): the concrete tweens (plain values, Fast rotation, punch, typed text).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // Tweens any value from its start (read by the getter when the tween starts) to an end value.
    internal sealed class ValueTween<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, float> distance;
        private T startValue;

        public ValueTween(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
            this.distance = distance;
        }

        protected override void Startup()
        {
            startValue = getter();
        }

        protected override void Apply(float factor)
        {
            setter(lerp(startValue, endValue, factor));
        }

        protected override float Distance()
        {
            return distance(startValue, endValue);
        }
    }

    // Transform.DORotate: tweens euler angles; Fast takes the shortest way on each axis,
    // FastBeyond360 goes literally from the start angles to the given ones (can spin past 360).
    internal sealed class RotateTween : Tweener
    {
        private readonly Transform transform;
        private readonly Vector3 endValue;
        private readonly RotateMode mode;
        private Vector3 startEuler;
        private Vector3 endEuler;

        public RotateTween(Transform transform, Vector3 endValue, float duration, RotateMode mode)
            : base(transform, duration)
        {
            this.transform = transform;
            this.endValue = endValue;
            this.mode = mode;
        }

        protected override void Startup()
        {
            startEuler = transform.eulerAngles;
            endEuler = endValue;
            if (mode == RotateMode.Fast)
            {
                endEuler = new Vector3(
                    startEuler.x + ShortestDelta(startEuler.x, endValue.x),
                    startEuler.y + ShortestDelta(startEuler.y, endValue.y),
                    startEuler.z + ShortestDelta(startEuler.z, endValue.z));
            }
        }

        protected override void Apply(float factor)
        {
            transform.rotation = Quaternion.Euler(Lerps.Lerp(startEuler, endEuler, factor));
        }

        protected override float Distance()
        {
            return Lerps.Distance(startEuler, endEuler);
        }

        private static float ShortestDelta(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            return delta;
        }
    }

    // Transform.DOPunchRotation: swings the rotation towards the punch and back, with shrinking
    // swings (vibrato = swings per second, elasticity = how far the back swings go), ending at the start.
    internal sealed class PunchRotationTween : Tweener
    {
        private readonly Transform transform;
        private readonly Vector3[] offsets;
        private Vector3 startEuler;

        public PunchRotationTween(Transform transform, Vector3 punch, float duration, int vibrato, float elasticity)
            : base(transform, duration)
        {
            this.transform = transform;
            int swings = Math.Max(2, (int)(vibrato * duration));
            float backSwing = Math.Clamp(elasticity, 0f, 1f);
            offsets = new Vector3[swings + 1];
            offsets[0] = new Vector3(0f, 0f, 0f);
            for (int i = 1; i < swings; i++)
            {
                float strength = (swings - i) / (float)(swings - 1);
                float sign = i % 2 == 1 ? 1f : -backSwing;
                offsets[i] = Lerps.Lerp(new Vector3(0f, 0f, 0f), punch, strength * sign);
            }
            offsets[swings] = new Vector3(0f, 0f, 0f);
        }

        protected override void Startup()
        {
            startEuler = transform.eulerAngles;
        }

        protected override void Apply(float factor)
        {
            float t = Math.Clamp(factor, 0f, 1f) * (offsets.Length - 1);
            int index = Math.Min((int)t, offsets.Length - 2);
            Vector3 offset = Lerps.Lerp(offsets[index], offsets[index + 1], t - index);
            transform.eulerAngles = new Vector3(startEuler.x + offset.x, startEuler.y + offset.y, startEuler.z + offset.z);
        }

        protected override float Distance()
        {
            return 1f;
        }
    }

    // Text.DOText: types the new text out over the old one, one character at a time.
    internal sealed class TextTween : Tweener
    {
        private readonly Text text;
        private readonly string endValue;
        private string startValue;

        public TextTween(Text text, string endValue, float duration)
            : base(text, duration)
        {
            this.text = text;
            this.endValue = endValue ?? string.Empty;
        }

        protected override void Startup()
        {
            startValue = text.text ?? string.Empty;
        }

        protected override void Apply(float factor)
        {
            // Every character counts as one step here, tag characters included; DOTween's DOText,
            // by default (richTextEnabled), interprets rich-text tags correctly while typing
            // instead of treating them as plain text.
            int total = Math.Max(startValue.Length, endValue.Length);
            int shown = (int)Math.Round(Math.Clamp(factor, 0f, 1f) * total);
            string typed = endValue.Substring(0, Math.Min(shown, endValue.Length));
            string rest = shown < startValue.Length ? startValue.Substring(shown) : string.Empty;
            text.text = typed + rest;
        }

        protected override float Distance()
        {
            return Math.Max(startValue.Length, endValue.Length);
        }
    }

    // Unclamped interpolation and distances for the value types the tweens animate.
    internal static class Lerps
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static float Distance(float a, float b)
        {
            return Math.Abs(b - a);
        }

        public static int Lerp(int a, int b, float t)
        {
            return (int)Math.Round(a + (b - a) * (double)t);
        }

        public static float Distance(int a, int b)
        {
            return Math.Abs(b - a);
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            return MathF.Sqrt(dx * dx + dy * dy);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
            return MathF.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        public static float Distance(Color a, Color b)
        {
            float dr = b.r - a.r, dg = b.g - a.g, db = b.b - a.b, da = b.a - a.a;
            return MathF.Sqrt(dr * dr + dg * dg + db * db + da * da);
        }

        // Spherical interpolation along the shorter arc; t may leave 0..1 (Back eases).
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float bx = b.x, by = b.y, bz = b.z, bw = b.w;
            if (dot < 0f)
            {
                dot = -dot;
                bx = -bx; by = -by; bz = -bz; bw = -bw;
            }

            float wa, wb;
            if (dot > 0.9995f)
            {
                wa = 1f - t;
                wb = t;
            }
            else
            {
                float theta = MathF.Acos(dot);
                float sin = MathF.Sin(theta);
                wa = MathF.Sin((1f - t) * theta) / sin;
                wb = MathF.Sin(t * theta) / sin;
            }

            float x = wa * a.x + wb * bx;
            float y = wa * a.y + wb * by;
            float z = wa * a.z + wb * bz;
            float w = wa * a.w + wb * bw;
            float length = MathF.Sqrt(x * x + y * y + z * z + w * w);
            if (length > 0f)
            {
                x /= length; y /= length; z /= length; w /= length;
            }
            return new Quaternion(x, y, z, w);
        }

        public static float Distance(Quaternion a, Quaternion b)
        {
            float dot = Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
            return 2f * MathF.Acos(Math.Min(dot, 1f)) * 180f / MathF.PI;
        }
    }
}
