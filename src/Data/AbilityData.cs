/*
 * Wraps a leveled ability around a game-data item looked up by Id, and moves experience across
 * level boundaries in both directions, firing the level hooks.
 */
using System;
using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using Fenratro.Flow;
using MessagePack;

namespace Fenratro.Data
{
	public class AbilityData<T> : Upgradeable where T : Item
	{
		public string Id;

		[JsonIgnore]
		[IgnoreMember]
		protected T item;

		[JsonIgnore]
		[IgnoreMember]
		public T Item
		{
			get
			{
				// Only a found item is cached, so a missing Id is looked up again on every read.
				if (item == null)
				{
					T i = Game.Data.Get<T>(Id);
					if (i == null) return default(T);
					item = i;
				}
				return item;
			}
			set
			{
				if (object.Equals(item, value)) return;
				item = value;
				OnPropertyChanged("Item");
			}
		}

		public override void AddExp(int count)
		{
			int accumulatedExp = Exp + count;

			if (accumulatedExp < MaxExp && accumulatedExp >= 0)
				Exp = accumulatedExp;
			else if (accumulatedExp >= MaxExp)
			{
				// With MaxExp 100, Exp 80 plus 150 gives 230, then 130, then 30, which is two
				// levels gained. A level raised past MaxLevel still uses up experience but does
				// not call OnLevelUp.
				while (accumulatedExp >= MaxExp)
				{
					accumulatedExp -= MaxExp;
					if (++Level > MaxLevel) continue;
					else OnLevelUp(_level);
				}
				Exp = accumulatedExp;
			}
			else if (accumulatedExp < 0)
			{
				while (accumulatedExp < 0)
				{
					// At level 1 the rest of the deficit is dropped and Exp becomes 0.
					if (Level > 1)
					{
						Level--;
						OnLevelDown(_level);
						accumulatedExp = this.MaxExp + accumulatedExp;
					}
					else
					{
						Level = 1;
						accumulatedExp = 0;
					}
				}
				Exp = accumulatedExp;
			}
		}
	}
}
