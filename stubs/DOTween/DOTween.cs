// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance with the frame loop. Every
// live tween is ticked by one frame hook (UnityEngine.Host.AddFrameHook) by Time.deltaTime; the hook
// reports busy while a tween is playing. A tween starts playing when made, reads its start value on
// its first tick, applies its eased value each frame (tweeners ease OutQuad, as DOTween's default;
// sequences run linearly) and calls OnComplete at its end, then is killed unless SetAutoKill(false).
// A tween whose target UnityEngine.Object was destroyed is killed quietly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public delegate void TweenCallback();

    /// <summary>Base of tweeners and sequences.</summary>
    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool playing = true, started, completed, killed, autoKill = true;
        internal Sequence parent;
        internal object target;
        internal TweenCallback onComplete;

        /// <summary>Captures start values (on the first tick).</summary>
        internal abstract void Startup();

        /// <summary>Applies the state at time p (0..duration).</summary>
        internal abstract void ApplyAt(float p);

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Moves the tween to time t; true when it reached its end.</summary>
        internal bool Goto(float t)
        {
            elapsed = Math.Min(t, duration);
            if (!started) { started = true; Startup(); }
            ApplyAt(elapsed);
            return t >= duration;
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Advances a top-level tween by dt seconds.</summary>
        internal void Tick(float dt)
        {
            if (killed || !playing || completed) return;
            if (TargetGone) { killed = true; return; }
            if (Goto(elapsed + dt))
            {
                completed = true;
                Invoke(onComplete);
                if (autoKill) killed = true;
            }
        }

        /// <summary>Kills the tween; with complete it first jumps to its end and calls OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            if (complete && !completed && !TargetGone)
            {
                Goto(duration);
                completed = true;
                Invoke(onComplete);
            }
        }
    }

    /// <summary>A tween of one value, built from a start step (read the start value) and an apply step.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.startup = startup;
            TweenManager.Add(this);
        }

        internal override void Startup() => apply = startup();

        internal override void ApplyAt(float p)
        {
            if (TargetGone) return;
            // OutQuad.
            float t = duration <= 0f ? 1f : Mathf.Clamp01(p / duration);
            apply?.Invoke(-t * (t - 2f));
        }
    }

    /// <summary>A timeline of tweens.</summary>
    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence()
        {
            TweenManager.Add(this);
        }

        /// <summary>Adds a tween at the end of the sequence.</summary>
        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.parent = this;
            items.Add((duration, t));
            duration += t.duration;
            return this;
        }

        internal override void Startup() { }

        internal override void ApplyAt(float p)
        {
            foreach (var (at, tween) in items)
            {
                if (tween.killed || p < at && !tween.started) continue;
                if (tween.Goto(p - at) && !tween.completed)
                {
                    tween.completed = true;
                    Invoke(tween.onComplete);
                }
            }
        }
    }

    /// <summary>Creation and global control of tweens.</summary>
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the tweens of a target; returns how many.</summary>
        public static int Kill(object target, bool complete = false) => TweenManager.Kill(target, complete);
    }

    /// <summary>Ticks the live tweens from one frame hook.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static int hookId, lastTickFrame = int.MinValue;

        internal static void Add(Tween t)
        {
            // A new hook replaces the last one when no tween is live, or when the last one has not run
            // in this or the last frame (Host.Reset dropped it; the tweens from before the reset are dropped too).
            int frame = Time.frameCount;
            if (tweens.Count == 0 || frame > lastTickFrame + 1 || frame < lastTickFrame)
            {
                if (frame < lastTickFrame)
                    tweens.Clear();
                int id = ++hookId;
                lastTickFrame = frame;
                Host.AddFrameHook(() => id == hookId && Tick());
            }
            tweens.Add(t);
        }

        private static bool Tick()
        {
            lastTickFrame = Time.frameCount;
            bool busy = false;
            foreach (var t in tweens.ToArray())
            {
                if (t.parent != null) continue;
                t.Tick(Time.deltaTime);
                if (!t.killed && t.playing && !t.completed) busy = true;
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
            return busy;
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && t.parent == null && Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
    }
}
