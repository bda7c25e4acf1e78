namespace Fenratro.Features
{
    /// <summary>
    /// The groups that the entity manager keeps entities in.
    /// </summary>
    public enum EntityType
    {
        PLAYER,
        NPC,
        EVENTCUBE,
    }
}
