using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Manager
{
    /// <summary>
    /// The best evaluation reached for each quest.
    /// </summary>
    public class EvaluationManager
    {
        public Dictionary<string, EvaluationLevel> Results { get; set; } = new Dictionary<string, EvaluationLevel>();

        /// <summary>
        /// Keeps the level when it is better than the one recorded.
        /// </summary>
        public void Record(string id, EvaluationLevel level)
        {
            if (!Results.TryGetValue(id, out EvaluationLevel old) || level > old)
                Results[id] = level;
        }
    }
}
