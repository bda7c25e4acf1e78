using System;
using System.Collections.Generic;
using System.Globalization;

namespace Fenratro.Flow
{
	/// <summary>
	/// A graph read from a table cell: its Output runs the cell's nodes in order, and its variables
	/// carry values from the caller (the entity talked to, a skill level, the battle manager) to
	/// the nodes.
	/// </summary>
	public class BaseFlowGraph
	{
		public LogicalNode Output { get; set; } = new LogicalNode();

		public Dictionary<string, object> Variables { get; } = new Dictionary<string, object>();

		/// <summary>
		/// The cell text the graph was read from.
		/// </summary>
		public string Source { get; set; }

		/// <summary>
		/// Runs the graph: conditions are checked and actions run in order. True when all gave true.
		/// </summary>
		public bool GetValue()
		{
			return Output == null || Output.GetValue();
		}

		/// <summary>
		/// The graph's value as T: a graph of a single value or condition node gives that node's
		/// value, otherwise the result of running it.
		/// </summary>
		public T GetValue<T>()
		{
			if (Output != null && Output.inputListNode.Count == 1 && Output.inputListNode[0] is OutputNode<T> node && !(node is RunnableAction))
				return node.GetValue();
			return ConvertTo<T>(GetValue());
		}

		public void SetVariable(string name, object value)
		{
			Variables[name] = value;
		}

		/// <summary>
		/// The variable converted to T, or default(T) when it is not set.
		/// </summary>
		public T GetVariable<T>(string name)
		{
			if (name == null || !Variables.TryGetValue(name, out object value))
				return default;
			return ConvertTo<T>(value);
		}

		/// <summary>
		/// Makes every node reachable from Output belong to this graph.
		/// </summary>
		public void Attach(FlowNode node)
		{
			if (node == null)
				return;
			node.Graph = this;
			foreach (var field in node.GetType().GetFields())
			{
				object value = field.GetValue(node);
				if (value is FlowNode child)
					Attach(child);
				else if (value is System.Collections.IEnumerable list && !(value is string))
					foreach (var item in list)
						if (item is FlowNode listed)
							Attach(listed);
			}
		}

		private static T ConvertTo<T>(object value)
		{
			if (value is T t)
				return t;
			if (value == null)
				return default;
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return Output?.ToString() ?? string.Empty;
		}
	}
}
