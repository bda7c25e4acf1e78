using Newtonsoft.Json;

namespace Fenratro.Flow
{
	/// <summary>
	/// A node whose value can be set from outside the graph.
	/// </summary>
	public interface IInput
	{
		void SetValue(object obj);
	}

	/// <summary>
	/// A value that nodes write and read, such as a loop counter. With a name it is the graph
	/// variable of that name, so every node that names it shares it; without one it keeps its own.
	/// </summary>
	[Description("變數/數值")]
	public class ValueNode<T> : OutputNode<T>, IInput
	{
		[InputField("變數名稱")]
		public string name;

		[JsonIgnore]
		private T local;

		[JsonIgnore]
		public T value
		{
			get => string.IsNullOrEmpty(name) || Graph == null ? local : Graph.GetVariable<T>(name);
			set
			{
				local = value;
				if (!string.IsNullOrEmpty(name) && Graph != null)
					Graph.SetVariable(name, value);
			}
		}

		public override T GetValue()
		{
			return value;
		}

		public void SetValue(object obj)
		{
			value = (T)obj;
		}

		public override string ToString()
		{
			return $"{name} = {value}";
		}
	}
}
