using System;
using System.Collections.Generic;
using System.Text;
using Artemis.Interface;
using Fenratro.Flow;
using Fenratro.Flow.ScheduleGraph;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// Runs a schedule on an updater: each entry's node starts when the schedule's clock reaches
    /// its time (a runnable action is started and waited for, as is a sequence of nodes, any other
    /// action is evaluated), and the schedule completes once every entry has started and every
    /// started action has completed.
    /// </summary>
    public class SchedulerComponent : IComponent
    {
        public Schedule graph;

        private readonly UpdaterManager.Updater updater;
        private readonly List<RunnableAction> running = new List<RunnableAction>();
        private Action onComplete;
        private float clock;
        private int next;
        private bool executing;
        private bool paused;
        private bool complete;

        public SchedulerComponent(UpdaterManager.Updater updater)
        {
            this.updater = updater;
        }

        /// <summary>
        /// Reads the schedule at path (a resource path); onComplete runs when it completes.
        /// </summary>
        public void SetScheduler(string path, Action onComplete = null)
        {
            this.onComplete = onComplete;
            graph = null;
            byte[] bytes = Game.Resource.LoadBytes(path);
            if (bytes == null || bytes.Length == 0)
            {
                Logger.Log($"找不到排程: {path}", Logger.LogLevel.ERROR);
                return;
            }
            try
            {
                graph = Schedule.Parse(Encoding.UTF8.GetString(bytes));
            }
            catch (Exception ex)
            {
                Logger.Log($"排程讀取錯誤: {path} {ex.Message}", Logger.LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Starts the schedule from its beginning; a missing schedule completes at once.
        /// </summary>
        public void Execute()
        {
            End();
            complete = false;
            clock = 0;
            next = 0;
            paused = false;
            executing = true;
            updater.Add(Update);
            Update();
        }

        public bool IsComplete()
        {
            return complete;
        }

        public void Pause()
        {
            if (!executing || paused)
                return;
            paused = true;
            foreach (var action in running.ToArray())
                action.Pause();
        }

        public void Resume()
        {
            if (!executing || !paused)
                return;
            paused = false;
            foreach (var action in running.ToArray())
                action.Resume();
        }

        /// <summary>
        /// Stops the schedule where it is, without calling back.
        /// </summary>
        public void End()
        {
            if (!executing)
                return;
            executing = false;
            updater.Remove(Update);
            foreach (var action in running.ToArray())
            {
                action.onCompleted = null;
                action.Stop();
            }
            running.Clear();
            complete = true;
        }

        private void Update()
        {
            if (!executing || paused)
                return;
            var list = graph?.List;
            while (list != null && next < list.Count && list[next].Time <= clock && !paused)
            {
                Run(list[next].Node);
                next++;
            }
            clock += Time.deltaTime;
            if (executing && (list == null || next >= list.Count) && running.Count == 0)
            {
                executing = false;
                complete = true;
                updater.Remove(Update);
                onComplete?.Invoke();
            }
        }

        private void Run(FlowNode node)
        {
            if (node is LogicalNode sequence)
                node = new Sequence { nodes = sequence };
            if (node is RunnableAction action)
            {
                running.Add(action);
                action.onCompleted = () => running.Remove(action);
                action.Start();
            }
            else
            {
                node.GetOutput();
            }
        }

        /// <summary>
        /// An entry's nodes run in turn, each runnable one waited for; it completes after the last.
        /// </summary>
        private class Sequence : RunnableAction
        {
            public LogicalNode nodes;

            public override void Start() => nodes.Run(OnComplete);
        }
    }

    /// <summary>
    /// A townsperson's own schedule, started when its entity is set up and ended when it leaves.
    /// </summary>
    public class NpcSchedulerComponent : SchedulerComponent, IGameComponent
    {
        public NpcSchedulerComponent(UpdaterManager.Updater updater) : base(updater) { }

        public void OnEnabled(Artemis.Entity e)
        {
            if (graph != null)
            {
                graph.SetVariable("Entity", e);
                Execute();
            }
        }

        public void OnDisabled(Artemis.Entity e)
        {
            End();
        }
    }
}
