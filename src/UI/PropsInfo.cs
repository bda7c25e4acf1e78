namespace Fenratro.UI
{
    using Fenratro.Data;

    /// <summary>
    /// One prop listed in an inventory form: its id, its table row and whether it may be used
    /// there.
    /// </summary>
    public class PropsInfo
    {
        public enum PropsConditionStatus
        {
            /// <summary>
            /// Usable without a further check.
            /// </summary>
            AllPass = 0,
            /// <summary>
            /// Usable when the prop's condition holds.
            /// </summary>
            Condition = 1,
            /// <summary>
            /// Not usable by this character.
            /// </summary>
            Unable = 2,
            /// <summary>
            /// Only listed: not usable in this form.
            /// </summary>
            UseTimeFail_Unavailable = 3,
        }

        public string Id { get; }

        public Props Item => Game.Data.Get<Props>(Id);

        public PropsConditionStatus ConditionStatus = PropsConditionStatus.AllPass;

        public PropsInfo(string id)
        {
            Id = id;
        }
    }
}
