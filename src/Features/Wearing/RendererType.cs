namespace Fenratro.Features.Wearing
{
    /// <summary>
    /// The parts of a character model that wearing changes; a part's renderer sits on the child
    /// object of the same name.
    /// </summary>
    public enum RendererType
    {
        head,
        body,
    }
}
