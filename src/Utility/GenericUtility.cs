/*
 * Holds reflection caches and a sorted priority queue. The static generic cache classes compute
 * their arrays and name lookups once per type T, and later readers share them. PriorityQueue keeps
 * items and priorities in two parallel lists sorted by ascending priority.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Fenratro.Utility
{
	static class GenericMethodCacheFor<T> where T : class
	{
		/// <summary>
		/// Keeps only public methods named Apply that take exactly one parameter, in GetMethods
		/// order.
		/// </summary>
		internal static readonly MethodInfo[] Methods = typeof(T).GetMethods().Where((x) => x.Name == "Apply" && x.GetParameters().Length == 1).ToArray();
		/// <summary>
		/// For a T with overloaded public method names, only the first overload returned by
		/// GetMethods is kept under that name.
		/// </summary>
		internal static readonly Dictionary<string, MethodInfo> NamedMethods = typeof(T).GetMethods().GroupBy((method) => method.Name).ToDictionary((group) => group.Key, (group) => group.First());
	}

	static class GenericPropertyCacheFor<T> where T : class
	{
		internal static readonly PropertyInfo[] Properties = typeof(T).GetProperties().ToArray();
		internal static readonly Dictionary<string, PropertyInfo> NamedMethods = typeof(T).GetProperties().ToDictionary((prop) => prop.Name);
	}

	// priority 从小到大
	public class PriorityQueue<T>
	{
		List<T> items;
		List<int> priorities;

		public PriorityQueue()
		{
			items = new List<T>();
			priorities = new List<int>();
		}

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// Inserts before the first strictly larger priority, so equal priorities leave in arrival
		/// order. With [1, 3], priority 2 lands at index 1 and another 3 at index 2. Returns that
		/// index.
		/// </summary>
		public int Enqueue(T item_, int priority_)
		{
			for(int i = 0; i < priorities.Count; i++)
			{
				if(priorities[i] > priority_)
				{
					items.Insert(i, item_);
					priorities.Insert(i, priority_);
					return i;
				}
			}

			items.Add(item_);
			priorities.Add(priority_);
			return items.Count - 1;
		}

		public T Dequeue()
		{
			// On an empty queue this throws ArgumentOutOfRangeException; Peek and PeekPriority do
			// the same.
			var ret = items[0];
			priorities.RemoveAt(0);
			items.RemoveAt(0);
			return ret;
		}

		public T Peek()
		{
			return items[0];
		}

		public int PeekPriority()
		{
			return priorities[0];
		}
	}
}
