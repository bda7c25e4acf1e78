using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// One course listed in the elective form: its row and whether its condition passed when last
    /// shown.
    /// </summary>
    public class ElectiveInfo
    {
        public string Id { get; }

        public Elective Elective => Game.Data.Get<Elective>(Id);

        public bool IsConditionPass { get; set; } = true;

        public ElectiveInfo(string id)
        {
            Id = id;
        }
    }
}
