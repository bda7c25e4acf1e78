/// <summary>
/// Seven fade modes numbered 0 to 6: In, Out, InOut, and four AfterCollision variants.
/// </summary>
public enum FadeInOutStatus
{
	In = 0,
	Out = 1,
	InOut = 2,
	In_OutAfterCollision = 3,
	InAfterCollision = 4,
	OutAfterCollision = 5,
	InOutAfterCollision = 6,
}
