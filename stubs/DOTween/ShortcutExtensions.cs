// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO... methods the scripts call on engine objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener to(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, startup, apply);
            DOTween.add(t);
            return t;
        }

        private static float lerp(float a, float b, float f)
        {
            return a + (b - a) * f;
        }

        private static Vector3 lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(lerp(a.x, b.x, f), lerp(a.y, b.y, f), lerp(a.z, b.z, f));
        }

        private static Vector2 lerp(Vector2 a, Vector2 b, float f)
        {
            return new Vector2(lerp(a.x, b.x, f), lerp(a.y, b.y, f));
        }

        private static Color lerp(Color a, Color b, float f)
        {
            return new Color(lerp(a.r, b.r, f), lerp(a.g, b.g, f), lerp(a.b, b.b, f), lerp(a.a, b.a, f));
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return to(target, duration, () => from = target.position, f => target.position = lerp(from, endValue, f));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return to(target, duration, () => from = target.localPosition.x, f =>
            {
                Vector3 p = target.localPosition;
                float x = lerp(from, endValue, f);
                target.localPosition = new Vector3(snapping ? (float)Math.Round(x) : x, p.y, p.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return to(target, duration, () => from = target.localPosition.y, f =>
            {
                Vector3 p = target.localPosition;
                float y = lerp(from, endValue, f);
                target.localPosition = new Vector3(p.x, snapping ? (float)Math.Round(y) : y, p.z);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return to(target, duration, () => from = target.localScale, f => target.localScale = lerp(from, endValue, f));
        }

        // Fast turns each axis the short way to endValue (Euler angles); LocalAxisAdd turns by endValue
        // on top of the start rotation (360 on z is a full turn).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion fromRotation = Quaternion.identity;
            Vector3 fromEuler = Vector3.zero;
            Vector3 change = Vector3.zero;
            return to(target, duration, () =>
            {
                fromRotation = target.localRotation;
                fromEuler = fromRotation.eulerAngles;
                change = mode == RotateMode.LocalAxisAdd ? endValue
                    : new Vector3(deltaAngle(fromEuler.x, endValue.x), deltaAngle(fromEuler.y, endValue.y), deltaAngle(fromEuler.z, endValue.z));
            }, f =>
            {
                Vector3 step = new Vector3(change.x * f, change.y * f, change.z * f);
                if (mode == RotateMode.LocalAxisAdd)
                {
                    target.localRotation = fromRotation * Quaternion.Euler(step);
                }
                else
                {
                    target.localRotation = Quaternion.Euler(new Vector3(fromEuler.x + step.x, fromEuler.y + step.y, fromEuler.z + step.z));
                }
            });
        }

        // Shortest signed turn from a to b, in (-180, 180].
        private static float deltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }

        // Shakes the local position along punch and back: vibrato half-swings, shrinking to nothing at the
        // end; elasticity (0..1) scales the swings past the start the other way. Ends where it started.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = Vector3.zero;
            // Here the offset follows a sine curve scaled down over time. DOTween's punch instead
            // moves through a list of computed points, so the swings are not shaped the same.
            Tweener t = to(target, duration, () => from = target.localPosition, f =>
            {
                float swing = (float)Math.Sin(f * vibrato * Math.PI);
                if (swing < 0f)
                {
                    swing *= elasticity;
                }
                float amount = swing * (1f - f);
                target.localPosition = new Vector3(from.x + punch.x * amount, from.y + punch.y * amount, from.z + punch.z * amount);
            });
            t.ease = Ease.Linear;
            return t;
        }

        // Moves the position from where it is through the waypoints on a Catmull-Rom curve, at even speed
        // (curve lengths measured with resolution samples a segment).
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Vector3[] points = null;
            float[] lengths = null;
            float total = 0f;
            int samples = Math.Max(1, resolution);
            // pathType and pathMode are never read, so every path here is built as Catmull-Rom.
            return to(target, duration, () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.position;
                Array.Copy(path, 0, points, 1, path.Length);
                lengths = new float[points.Length - 1];
                total = 0f;
                for (int i = 0; i < lengths.Length; i++)
                {
                    Vector3 prev = points[i];
                    for (int s = 1; s <= samples; s++)
                    {
                        Vector3 p = catmullRom(points, i, (float)s / samples);
                        lengths[i] += distance(prev, p);
                        prev = p;
                    }
                    total += lengths[i];
                }
            }, f =>
            {
                if (lengths.Length == 0)
                {
                    return;
                }
                float along = f * total;
                int seg = 0;
                while (seg < lengths.Length - 1 && along > lengths[seg])
                {
                    along -= lengths[seg];
                    seg++;
                }
                float u = lengths[seg] > 0f ? along / lengths[seg] : 1f;
                target.position = catmullRom(points, seg, u);
            });
        }

        private static float distance(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        // Point u (0..1) of the segment from points[i] to points[i + 1]; the end points repeat as controls.
        private static Vector3 catmullRom(Vector3[] points, int i, float u)
        {
            Vector3 p0 = points[Math.Max(i - 1, 0)];
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p3 = points[Math.Min(i + 2, points.Length - 1)];
            return new Vector3(catmullRom(p0.x, p1.x, p2.x, p3.x, u), catmullRom(p0.y, p1.y, p2.y, p3.y, u), catmullRom(p0.z, p1.z, p2.z, p3.z, u));
        }

        private static float catmullRom(float p0, float p1, float p2, float p3, float u)
        {
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        // RectTransform

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return to(target, duration, () => from = target.anchoredPosition, f => target.anchoredPosition = lerp(from, endValue, f));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return to(target, duration, () => from = target.sizeDelta, f => target.sizeDelta = lerp(from, endValue, f));
        }

        // CanvasGroup, Image, AudioSource, Slider

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return to(target, duration, () => from = target.alpha, f => target.alpha = lerp(from, endValue, f));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return to(target, duration, () => from = target.color.a, f =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, lerp(from, endValue, f));
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = Color.clear;
            return to(target, duration, () => from = target.color, f => target.color = lerp(from, endValue, f));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0f;
            return to(target, duration, () => from = target.volume, f => target.volume = lerp(from, endValue, f));
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            float from = 0f;
            return to(target, duration, () => from = target.value, f => target.value = lerp(from, endValue, f));
        }
    }
}
