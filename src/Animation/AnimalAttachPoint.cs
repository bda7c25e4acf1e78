namespace Fenratro.Animation
{
    /// <summary>
    /// Where on an animal an effect attaches; None leaves the effect on the given path.
    /// </summary>
    public enum AnimalAttachPoint
    {
        None,
        Head,
        Body,
        Foot,
        Top,
    }
}
