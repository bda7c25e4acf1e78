namespace Fenratro.Data
{
    /// <summary>
    /// An effect of a table row built from a list cell by its type (see CustomEffectListConverter).
    /// </summary>
    public interface ICustomEffect<TEnum> where TEnum : struct
    {
        /// <summary>
        /// An empty effect of the type, or null for a type this effect family lacks.
        /// </summary>
        ICustomEffect<TEnum> Create(TEnum type);

        /// <summary>
        /// The effect of the type read from a cell's parts (parts[0] names the type).
        /// </summary>
        ICustomEffect<TEnum> Create(TEnum type, string[] from);

        /// <summary>
        /// The effect as its group in the cell, "(Type, part, ...)".
        /// </summary>
        string ToText();
    }
}
