namespace Fenratro.UI
{
    /// <summary>
    /// The digit set a number billboard draws with; its name is part of the digits' sprite
    /// names.
    /// </summary>
    public enum NumberType
    {
        Damage = 0,
        Heal = 1,
    }
}
