namespace Fenratro.Data
{
    /// <summary>
    /// A trained attribute: its Value is its level, reached by experience (ExpPerLevel a level)
    /// up to MaxLevel, where experience stops.
    /// </summary>
    public class UpgradeableProperty : Upgradeable
    {
        public const int ExpPerLevel = 100;

        public UpgradeableProperty()
        {
            _level = 0;
            MaxLevel = 100;
        }

        public UpgradeableProperty(int level, int exp, int maxLevel)
        {
            _level = level;
            _exp = exp;
            _maxLevel = maxLevel;
        }

        public int Value => Level;

        public override int GetMaxExpByLevel(int level) => ExpPerLevel;

        /// <summary>
        /// Adds (or with a negative count takes) experience, moving the level by every
        /// ExpPerLevel, between 0 and MaxLevel.
        /// </summary>
        public override void AddExp(int count)
        {
            int level = Level;
            int exp = Exp + count;
            while (exp >= ExpPerLevel && level < MaxLevel)
            {
                exp -= ExpPerLevel;
                level++;
            }
            while (exp < 0 && level > 0)
            {
                exp += ExpPerLevel;
                level--;
            }
            Level = level;
            Exp = level >= MaxLevel || exp < 0 ? 0 : exp;
        }

        public UpgradeableProperty Clone() => new UpgradeableProperty(Level, Exp, MaxLevel);
    }
}
