using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Utility
{
	/// <summary>
	/// Extension methods on Unity objects.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// The T already on the object (or, with includeChildren, on it or any child, active or
		/// not), else a new T added to the object.
		/// </summary>
		public static T AddComponentIfNotExist<T>(this GameObject gameObject, bool includeChildren = false) where T : Component
		{
			T component = includeChildren ? gameObject.GetComponentInChildren<T>(true) : gameObject.GetComponent<T>();
			if (component == null)
				component = gameObject.AddComponent<T>();
			return component;
		}

		/// <summary>
		/// A copy of the object, as Object.Instantiate makes it.
		/// </summary>
		public static GameObject Instantiate(this GameObject original)
		{
			return UnityEngine.Object.Instantiate(original);
		}

		/// <summary>
		/// Calls action on the transform and on every transform below it, parents before children.
		/// </summary>
		public static void Traversal(this Transform transform, Action<Transform> action)
		{
			action(transform);
			foreach (Transform child in transform)
				child.Traversal(action);
		}

		/// <summary>
		/// Destroys the object at the end of the frame, as Object.Destroy does.
		/// </summary>
		public static void Destroy(this GameObject gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
		}

		/// <summary>
		/// True when the collection is not null and holds at least one item.
		/// </summary>
		public static bool HasData<T>(this ICollection<T> collection)
		{
			return collection != null && collection.Count > 0;
		}

		/// <summary>
		/// A list used as a stack: the top is the last item.
		/// </summary>
		public static void Push<T>(this List<T> list, T item)
		{
			list.Add(item);
		}

		/// <summary>
		/// The top (last item) of a list used as a stack, or the default value when it is empty.
		/// </summary>
		public static T Peek<T>(this List<T> list)
		{
			return list.Count > 0 ? list[list.Count - 1] : default;
		}

		/// <summary>
		/// An item picked at random, or the default value when the list is null or empty.
		/// </summary>
		public static T Random<T>(this IList<T> list)
		{
			if (list == null || list.Count == 0)
				return default;
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// Runs action on the object and returns the object, so it can be set up inside an
		/// expression.
		/// </summary>
		public static T Also<T>(this T obj, Action<T> action)
		{
			action(obj);
			return obj;
		}

		/// <summary>
		/// The text with its tags and names filled in, as StringTool.Replace gives it.
		/// </summary>
		public static string Replace(this string text, bool isInGame)
		{
			return StringTool.Replace(text, isInGame);
		}
	}
}
