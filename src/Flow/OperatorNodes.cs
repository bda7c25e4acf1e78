/*
 * Builds binary math nodes from expression-tree factories and provides a constant-value output
 * node. Each operator node compiles its lambda once, in its constructor, and reads both operand
 * nodes again on every GetValue.
 */
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;

namespace Fenratro.Flow
{
	public abstract class OperatorNode<T> : OutputNode<T>
	{
		[Argument("運算元 A")]
		public OutputNode<T> leftNode;

		[Argument("運算元 B")]
		public OutputNode<T> rightNode;

		[JsonIgnore]
		private Func<T, T, T> func;

		/// <summary>
		/// The factory is given two typed parameters and compiled to a Func&lt;T, T, T&gt;. If T
		/// has no such operator, Expression.Add or its siblings throw here when the node is
		/// constructed.
		/// </summary>
		public OperatorNode(Func<Expression, Expression, Expression> expr)
		{
			var leftParam = Expression.Parameter(typeof(T), "left");
			var rightParam = Expression.Parameter(typeof(T), "right");
			var lambda = Expression.Lambda(
				expr(leftParam, rightParam), leftParam, rightParam);

			func = lambda.Compile() as Func<T, T, T>;
		}

		public override T GetValue()
		{
			if (func == null)
				return default;

			// Any exception during evaluation yields default(T). For example, DivideNode<int> with
			// 7 and 0 returns 0 rather than throwing, and a missing operand node does the same.
			try
			{
				return func(leftNode.GetValue(), rightNode.GetValue());
			}
			catch (Exception)
			{
				return default;
			}
		}
	}

	[Description("數學運算/加法")]
	[GenericTypeConstraint(TypeConstraint.AllPrimitive)]
	public class AddNode<T> : OperatorNode<T>
	{
		public AddNode() : base(Expression.Add) { }
	}

	[Description("數學運算/減法")]
	[GenericTypeConstraint(TypeConstraint.AllPrimitive)]
	public class SubtractNode<T> : OperatorNode<T>
	{
		public SubtractNode() : base(Expression.Subtract) { }
	}

	[Description("數學運算/乘法")]
	[GenericTypeConstraint(TypeConstraint.AllPrimitive)]
	public class MultiplyNode<T> : OperatorNode<T>
	{
		public MultiplyNode() : base(Expression.Multiply) { }
	}

	[Description("數學運算/除法")]
	[GenericTypeConstraint(TypeConstraint.AllPrimitive)]
	public class DivideNode<T> : OperatorNode<T>
	{
		public DivideNode() : base(Expression.Divide) { }
	}

	/// <summary>
	/// Holds a constant value that is edited as an input field and is not written by Json.NET.
	/// </summary>
	[Description("變數輸出")]
	public class VariableNode<T> : OutputNode<T>, IInput
	{
		[InputField]
		[JsonIgnore]
		public T value;

        public VariableNode() { }

        public VariableNode(T value)
        {
            this.value = value;
        }

		public override T GetValue()
		{
			return value;
		}

		public void SetValue(object obj)
		{
			// The cast throws when obj is a different type. When T is a value type, passing null
			// also throws.
			value = (T)obj;
		}
	}
}
