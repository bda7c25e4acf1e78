namespace Fenratro.Utility
{
	/// <summary>
	/// The four children of a QuadTree node, in its slot order.
	/// </summary>
	public enum Quadrant
	{
		/// <summary>+x, +z</summary>
		NorthEast = 0,
		/// <summary>-x, +z</summary>
		NorthWest = 1,
		/// <summary>-x, -z</summary>
		SouthWest = 2,
		/// <summary>+x, -z</summary>
		SouthEast = 3,
	}
}
