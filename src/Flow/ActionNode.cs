using Artemis;
using Newtonsoft.Json;
using System;

namespace Fenratro.Flow
{
	/// <summary>
	/// A node that does something when evaluated; GetValue reports whether it did.
	/// </summary>
	public abstract class ActionNode : OutputNode<bool>
	{
		/// <summary>
		/// The entity with the given id (an NPC id, an event cube id or GameConfig.Player), or null.
		/// </summary>
		protected Entity GetEntity(string id)
		{
			if (string.IsNullOrEmpty(id) || Game.EntityManager == null)
				return null;
			return Game.EntityManager.GetEntity(id);
		}
	}

	/// <summary>
	/// An action whose work is done when GetValue returns.
	/// </summary>
	public abstract class GameAction : ActionNode
	{
	}

	/// <summary>
	/// An action whose work goes on after it starts (a move, a turn, a tween); it calls OnComplete
	/// when the work ends, and the graph waits for that before running the next action.
	/// </summary>
	public abstract class RunnableAction : ActionNode
	{
		/// <summary>
		/// Called once the action has completed; set by whoever runs the action.
		/// </summary>
		[JsonIgnore]
		public Action onCompleted;

		/// <summary>
		/// Starts the work and returns true while it runs; false means nothing was started.
		/// </summary>
		public override bool GetValue()
		{
			return false;
		}

		/// <summary>
		/// Starts the action; one that starts nothing completes at once.
		/// </summary>
		public virtual void Start()
		{
			if (!GetValue())
				OnComplete();
		}

		public virtual void Stop()
		{
		}

		public virtual void Pause()
		{
		}

		public virtual void Resume()
		{
		}

		public virtual void OnComplete()
		{
			onCompleted?.Invoke();
		}

		/// <summary>
		/// Clears what earlier runs left behind, before a graph runs again.
		/// </summary>
		public virtual void Reset()
		{
		}
	}
}
