using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenratro.Flow.ScheduleGraph
{
    /// <summary>
    /// One entry of a schedule: the node that starts Time seconds after the schedule starts.
    /// </summary>
    public class ScheduleItem
    {
        public float Time;

        public FlowNode Node;
    }

    /// <summary>
    /// A timeline of flow nodes, read from a JSON file whose nodes name their types as $type; a
    /// cinematic or a townsperson's day is one.
    /// </summary>
    public class Schedule : BaseFlowGraph
    {
        public static readonly JsonSerializerSettings SerializeSetting = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore,
        };

        public List<ScheduleItem> List = new List<ScheduleItem>();

        /// <summary>
        /// The schedule in json with its entries in time order and its nodes attached to it.
        /// </summary>
        public static Schedule Parse(string json)
        {
            var schedule = JsonConvert.DeserializeObject<Schedule>(json, SerializeSetting);
            if (schedule == null)
                return null;
            schedule.List.RemoveAll(item => item == null || item.Node == null);
            schedule.List.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (var item in schedule.List)
                schedule.Attach(item.Node);
            return schedule;
        }
    }
}
