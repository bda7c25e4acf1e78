namespace Fenratro.Flow
{
	/// <summary>
	/// How a condition compares the current value with its target.
	/// </summary>
	public enum Operator
	{
		[DisplayName("大於")]
		GreaterThen,

		[DisplayName("等於")]
		Equal,

		[DisplayName("小於")]
		LessThen,

		[DisplayName("不等於")]
		NotEqual
	}

	/// <summary>
	/// The result of a battle node.
	/// </summary>
	public enum Status
	{
		Success,
		Failure,
		Error
	}
}
