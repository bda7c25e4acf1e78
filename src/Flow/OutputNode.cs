using Newtonsoft.Json;

namespace Fenratro.Flow
{
	/// <summary>
	/// Common base of every node in a flow graph; the graph that owns the node is set when the
	/// graph is read, so a node can reach the graph's variables.
	/// </summary>
	public abstract class FlowNode
	{
		[JsonIgnore]
		public BaseFlowGraph Graph { get; set; }

		/// <summary>
		/// Evaluates the node and returns its value boxed, for callers that do not know its type.
		/// </summary>
		public abstract object GetOutput();
	}

	/// <summary>
	/// A node that yields a value of type T each time it is evaluated.
	/// </summary>
	public abstract class OutputNode<T> : FlowNode
	{
		public abstract T GetValue();

		public override object GetOutput()
		{
			return GetValue();
		}
	}
}
