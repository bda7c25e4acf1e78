/*
 * Loads prefabs asynchronously on request. Each CreateObjectEventArgs is queued, and a single
 * async loop loads up to ten paths at a time. The loop waits for the whole batch, then hands each
 * loaded object to that request's Completed callback. AllObjectCompleted is raised once the queue
 * is empty.
 */
using Fenratro.Resource;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.Events
{
    public class CreateObjectEventArgs : EventArgs
    {
        public System.Action<object> Completed;
        public string Path { get; set; }
    }

    public class ObjectCreateHandler : GlobalEventHandler<CreateObjectEventArgs>
    {
        public event Action AllObjectCompleted;
        IResourceProvider resource;
        List<CreateObjectEventArgs> list;
        public ObjectCreateHandler(EventRouter router, IResourceProvider resource) : base(router)
        {
            this.resource = resource;
            this.list = new List<CreateObjectEventArgs>();
        }
        public override void OnEvent(CreateObjectEventArgs e)
        {
            this.list.Add(e);
            // Only the first queued request starts the loop. Later requests stay in the list and
            // are picked up by the next pass.
            if (this.list.Count == 1)
                LoadAsync();
        }

        private async void LoadAsync()
        {
            while (list.Count > 0)
            {
                List<Task<GameObject>> taskList = new List<Task<GameObject>>();
                List<(CreateObjectEventArgs , Task<GameObject>)> removeList = new List<(CreateObjectEventArgs, Task<GameObject>)>();
                Action<CreateObjectEventArgs> load = (CreateObjectEventArgs e) =>
                {
                    var task = resource.LoadAsync<GameObject>(e.Path);
                    taskList.Add(task);
                    removeList.Add((e, task));
                };

                // Batches hold at most ten: with 23 requests queued, the passes load 10, 10 and
                // then 3.
                if (list.Count > 10)
                {
                    for (int i = 0;i != 10; i++)
                        load(list[i]);
                }
                else
                {
                    for (int i = 0; i != list.Count; i++)
                        load(list[i]);

                }

                var all = Task.WhenAll(taskList);

                await all;

                // Entries are removed only after the batch completes, so the list is never empty
                // during the await and new requests cannot start a second loop.
                for (int i = 0;i < removeList.Count; i++)
                {
                    removeList[i].Item1.Completed?.Invoke(removeList[i].Item2.Result);
                    list.Remove(removeList[i].Item1);
                }
            }
            AllObjectCompleted?.Invoke();
        }
    }
}
