using System.Linq;

namespace Fenratro.Data
{
    /// <summary>
    /// A mantra that a character has learned: its level and experience, and whether it is the
    /// one the character is running.
    /// </summary>
    public class MantraData : AbilityData<Mantra>
    {
        public bool IsWork;

        /// <summary>
        /// Every level needs 100 exp.
        /// </summary>
        public override int GetMaxExpByLevel(int level)
        {
            return 100;
        }

        /// <summary>
        /// Runs the mantra's level-up rewards, if it has any, with MantraLevel set for them.
        /// </summary>
        public override void OnLevelUp(int level)
        {
            base.OnLevelUp(level);
            if (Item?.LevelUpRewards == null)
                return;
            Item.LevelUpRewards.SetVariable("MantraLevel", level);
            Item.LevelUpRewards.GetValue();
        }

        /// <summary>
        /// The running effects, one a line, those reached at this level lit.
        /// </summary>
        public string GetRunEffectDescription(bool lightBackground)
        {
            if (Item?.MantraRunEffectDescription == null) return string.Empty;
            return string.Join("\n", Item.MantraRunEffectDescription.Select(effect => effect.GetDescription(Level, lightBackground)));
        }

        /// <summary>
        /// The practice effects, one a line.
        /// </summary>
        public string GetPracticeEffectDescription()
        {
            if (Item?.MantraPracticeEffectDescription == null) return string.Empty;
            return string.Join("\n", Item.MantraPracticeEffectDescription.Select(effect => effect.GetDescription()));
        }
    }
}
