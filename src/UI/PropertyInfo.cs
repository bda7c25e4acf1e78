namespace Fenratro.UI
{
    /// <summary>
    /// The values shown by the character property widget of the home page.
    /// </summary>
    public class PropertyInfo
    {
        public float Hp;
        public float MaxHp;
        public float Mp;
        public float MaxMp;
        public string Attack;
        public string Defense;
        public string Hit;
        public string Dodge;
        public string Parry;
        public string Critical;
        public string CounterAttack;
        public string Move;
    }
}
