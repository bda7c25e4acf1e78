namespace Fenratro.Hexagon
{
    /// <summary>
    /// The six neighbour directions of a hex, in turning order, so that (d + 3) % 6 is the opposite
    /// direction; all stands for every direction at once.
    /// </summary>
    public enum HexDirtion
    {
        East = 0,
        NorthEast = 1,
        NorthWest = 2,
        West = 3,
        SouthWest = 4,
        SouthEast = 5,
        all = 6
    }
}
