/*
 * Per-entry view state for one commission: its quest, its condition result and its watched flag.
 */
namespace Fenratro.UI {
    using Data;

    public class CommissionInfo {
        public string Id { get; set; }
        public Quest Item { get; set; }
        public bool IsConditionPass { get; set; } = true;
        public bool IsWatch { get; set; }
    }
}
