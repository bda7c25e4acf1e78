using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Fenratro
{
    /// <summary>
    /// Makes numbers and asynchronous operations awaitable on the frame loop: `await 0.5f` resumes
    /// once that many real seconds have passed (unscaled, so it also runs while the game is paused),
    /// `await n` once n frames have run (at least one, so `await 0` waits for the next frame), and
    /// `await operation` once the operation is done. Continuations run in the game's frame update.
    /// </summary>
    public static class AwaitExtensions
    {
        public static FrameAwaiter GetAwaiter(this float seconds)
        {
            float until = Time.unscaledTime + seconds - 0.0001f;
            return new FrameAwaiter(() => Time.unscaledTime >= until);
        }

        public static FrameAwaiter GetAwaiter(this int frames)
        {
            int until = Time.frameCount + Math.Max(1, frames);
            return new FrameAwaiter(() => Time.frameCount >= until);
        }

        public static FrameAwaiter GetAwaiter(this AsyncOperation operation)
        {
            return new FrameAwaiter(() => operation == null || operation.isDone);
        }
    }

    /// <summary>
    /// Awaiter that resumes its continuation in the first frame in which its condition holds. The
    /// pending continuations are checked in the game's frame update (Game.Updater).
    /// </summary>
    public class FrameAwaiter : INotifyCompletion
    {
        private static readonly List<FrameAwaiter> pending = new List<FrameAwaiter>();
        private static UpdaterManager ticking;

        private readonly Func<bool> condition;
        private Action continuation;

        public FrameAwaiter(Func<bool> condition)
        {
            this.condition = condition;
        }

        /// <summary>
        /// Some continuation is still waiting for its condition.
        /// </summary>
        public static bool IsWaiting => pending.Count > 0;

        /// <summary>
        /// Always false, so that awaiting always yields to the frame loop.
        /// </summary>
        public bool IsCompleted => false;

        public void GetResult() { }

        public void OnCompleted(Action continuation)
        {
            this.continuation = continuation;
            // The game's updater ticks every awaiter; a new game object (the game started again)
            // drops what waited under the old one.
            if (ticking != Game.Updater)
            {
                pending.Clear();
                ticking = Game.Updater;
                ticking.Frame.Add(Tick);
            }
            pending.Add(this);
        }

        private static void Tick()
        {
            foreach (var awaiter in pending.ToArray())
            {
                bool done;
                try { done = awaiter.condition(); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (!done)
                    continue;
                pending.Remove(awaiter);
                try { awaiter.continuation(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
