/// <summary>
/// Selects the axes for a random move: none, one of three planes, or all three axes.
/// </summary>
public enum RandomMoveCoordinates
{
	None = 0,
	XY = 1,
	XZ = 2,
	YZ = 3,
	XYZ = 4,
}
