// Stand-in for DOTween (DG.Tweening): the settings and control extensions of tweens and the DOxxx
// shortcuts that the scripts call on Unity objects.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Neither setter checks for a null or inactive tween here, unlike DOTween, which returns
        /// such a tween unchanged.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the tweens of this target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return t => { var c = target.color; c.a = Mathf.LerpUnclamped(from, endValue, t); target.color = c; };
            });


        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                float from = target.value;
                return t =>
                {
                    float v = Mathf.LerpUnclamped(from, endValue, t);
                    target.value = snapping ? Mathf.Round(v) : v;
                };
            });

        public static Tweener DOIntensity(this Light target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.intensity;
                return t => target.intensity = Mathf.LerpUnclamped(from, endValue, t);
            });




        /// <summary>
        /// The snapping flag is ignored here, unlike DOTween, which rounds the position to whole
        /// numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = Vector3.LerpUnclamped(from, endValue, t);
            });

        /// <summary>Turns to the given Euler angles, each angle the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
                return t => target.rotation = Quaternion.SlerpUnclamped(from, to, t);
            });

        /// <summary>
        /// Moves along the waypoints, starting from the position the transform has when the tween
        /// starts, at constant speed along the path (CatmullRom: a smooth curve through the points).
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            new Tweener(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var curve = new TweenPath(points, pathType, Math.Max(1, resolution));
                return t => target.position = curve.At(t);
            });
    }

    /// <summary>A path sampled into a polyline, read by distance.</summary>
    internal sealed class TweenPath
    {
        private readonly List<Vector3> samples = new List<Vector3>();
        private readonly List<float> distances = new List<float>();

        internal TweenPath(List<Vector3> p, PathType type, int resolution)
        {
            samples.Add(p[0]);
            for (int i = 0; i < p.Count - 1; i++)
            {
                if (type == PathType.Linear) { samples.Add(p[i + 1]); continue; }
                Vector3 p0 = p[Math.Max(0, i - 1)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(p.Count - 1, i + 2)];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = (float)s / resolution, t2 = t * t, t3 = t2 * t;
                    samples.Add(0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3));
                }
            }
            float total = 0f;
            distances.Add(0f);
            for (int i = 1; i < samples.Count; i++)
            {
                total += Vector3.Distance(samples[i - 1], samples[i]);
                distances.Add(total);
            }
        }

        internal Vector3 At(float t)
        {
            float total = distances[distances.Count - 1];
            if (total <= 0f || t >= 1f) return samples[samples.Count - 1];
            if (t <= 0f) return samples[0];
            float d = t * total;
            int i = 1;
            while (i < distances.Count - 1 && distances[i] < d) i++;
            float seg = distances[i] - distances[i - 1];
            return seg <= 0f ? samples[i] : Vector3.LerpUnclamped(samples[i - 1], samples[i], (d - distances[i - 1]) / seg);
        }
    }
}
