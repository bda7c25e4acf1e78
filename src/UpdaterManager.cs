/*
 * Drives per-frame and fixed-step callbacks and timed tasks from one component. Update ticks the
 * frame Updater, advances its own scaled clock and fires timers that are due; FixedUpdate ticks
 * the fixed Updater; Delay runs an action after a wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Utility;

namespace Fenratro
{
    public class UpdaterManager : MonoBehaviour, IUpdate, IFrameUpdate, IFixedUpdate, ILateUpdate, ICoroutineRunner
    {
        /// <summary>
        /// Scales CurrentTime only; Delay's wait and the Updaters don't use it.
        /// </summary>
        public float TimeScale = 1f;

        private Updater fixedUpdater = new Updater();

        private Updater frameUpdater = new Updater();

        public Updater Fixed => fixedUpdater;

        public Updater Frame => frameUpdater;

        public float CurrentTime { get; private set; }

        public void Update()
        {
            frameUpdater.Update();
            float deltaTime = UnityEngine.Time.deltaTime * TimeScale;
            CurrentTime += deltaTime;
            List<Timer> tasks = Timer.TimeTable;
            if (tasks.Count > 0)
            {
                var task = tasks[0];
                // Only the head of Timer.TimeTable is checked, and the loop moves on only by
                // re-reading that head, so each invoked timer must leave the head. With
                // CurrentTime 3.0, heads due at 1.5 and 2.9 fire, while one due at exactly 3.0
                // waits because the test is strict.
                while (task.TriggedTime < CurrentTime)
                {
                    task.Invoke();

                    if (!(tasks.Count > 0))
                    {
                        break;
                    }

                    task = tasks[0];
                }
            }
        }

        public void FixedUpdate()
        {
            fixedUpdater.Update();
        }

        public void LateUpdate()
        {

        }

        public void Delay(Action action, float delayTime = 0)
        {
            StartCoroutine(_Delay(action, delayTime));
        }

        private IEnumerator _Delay(Action action, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }

        Coroutine ICoroutineRunner.StartCoroutine(IEnumerator enumerator) => base.StartCoroutine(enumerator);

        public class Updater
        {
            /// <summary>
            /// Registered actions; this list changes only at set points in Update, so the loop over
            /// it never sees it shift mid-pass.
            /// </summary>
            private List<Action> updater = new List<Action>();

            private List<Action> prepareToAdd = new List<Action>();

            private List<Action> prepareToRemove = new List<Action>();

            private List<Action> once = new List<Action>();

            public void Add(Action action)
            {
                prepareToAdd.Add(action);
            }

            public void Remove(Action action)
            {
                prepareToRemove.Add(action);
            }

            public void RunOnce(Action action)
            {
                once.Add(action);
            }

            public void Update()
            {
                // Actions added before this tick run in it; actions added during it wait for the
                // next tick.
                for (int i = 0; i < prepareToAdd.Count; i++)
                {
                    updater.Add(prepareToAdd[i]);
                }
                prepareToAdd.Clear();

                for (int j = 0; j < updater.Count; j++)
                {
                    updater[j]();
                }

                // A removed action runs once more before it is dropped. List.Remove drops one
                // matching entry, so an action added twice needs two removals.
                for (int k = 0; k < prepareToRemove.Count; k++)
                {
                    updater.Remove(prepareToRemove[k]);
                }
                prepareToRemove.Clear();

                // One-shot actions run after the regular ones, and one queued while this loop runs
                // is picked up in the same pass.
                for (int l = 0; l < once.Count; l++)
                {
                    once[l]?.Invoke();
                }
                once.Clear();
            }
        }
    }

}
