namespace Fenratro.Data
{
    /// <summary>
    /// How well a commission was done.
    /// </summary>
    public enum EvaluationLevel
    {
        [DisplayName("中等")] Medium = 0,
        [DisplayName("上等")] Top = 1,
        [DisplayName("特等")] Special = 2
    }

    /// <summary>
    /// A reward of an evaluation level: Count of the props Id, or of money when Id is "Money".
    /// </summary>
    public class EvaluationReward
    {
        [DisplayName("道具編號")]
        public string Id;

        [DisplayName("數量")]
        public int Count;
    }
}
