namespace Fenratro.Data
{
    /// <summary>
    /// A value made of a stored base and a computed part.
    /// </summary>
    public interface IValue
    {
        int Base { get; set; }

        int Value { get; }
    }
}
