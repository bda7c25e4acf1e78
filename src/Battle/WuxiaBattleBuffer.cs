/*
 * Keeps the buffers attached to battle units and ties each buffer's effect nodes to per-timing
 * callbacks. Initialized must run first, because it creates one BufferEvents entry per
 * BufferTiming and AddBuffer subscribes into those entries by index. Adding a buffer either
 * refreshes the existing entry for that unit and buffer id, or creates a BufferInfo, runs its
 * BufferAdd nodes at once and subscribes its other nodes under their timing. OnBufferEvent later
 * fires every node subscribed to a timing, and removal fires the BufferRemove callbacks, drops the
 * entry and unsubscribes its nodes.
 */
using Fenratro.Data;
using Fenratro.Flow.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using Buffer = Fenratro.Data.Buffer;

namespace Fenratro.Battle
{
    public class WuxiaBattleBuffer
    {
		/// <summary>
		/// 战斗单位的Buffers
		/// </summary>
		private List<BufferInfo> BufferList = new List<BufferInfo>();
		/// <summary>
		/// Buffer事件
		/// </summary>
		public Dictionary<BufferTiming, Action> BufferEvents = new Dictionary<BufferTiming, Action>();

		/// <summary>
		/// 资源管理器
		/// </summary>
		private IResourceProvider res;
		/// <summary>
		/// 战斗管理器
		/// </summary>
		private WuxiaBattleManager manager;

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="_res">资源加载器</param>
		/// <param name="_manager">战斗管理器</param>
		public void Initialized(IResourceProvider _res, WuxiaBattleManager _manager)
		{
			res = _res;
			manager = _manager;

			// 初始化Buffer 事件
			foreach (var item in Enum.GetValues(typeof(BufferTiming)))
			{
				// Adds a null entry only for missing timings, so a second call keeps existing
				// subscriptions.
				if (!BufferEvents.ContainsKey((BufferTiming)item)) BufferEvents.Add((BufferTiming)item, null);
			}
		}

		/// <summary>
		/// Buffer 事件回呼
		/// </summary>
		/// <param name="timing">事件时点</param>
		public void OnBufferEvent(BufferTiming timing)
		{
			// Unknown timings and timings with no subscribers are ignored rather than throwing.
			if (!BufferEvents.ContainsKey(timing)) return;
			BufferEvents[timing]?.Invoke();
		}

		/// <summary>
		/// 对战斗单位附加BufferID
		/// </summary>
		/// <param name="unit">战斗单位</param>
		/// <param name="bufferId">BufferID</param>
		/// <param name="_is_born">裡Buffer出生起算 false=起始下一轮起算</param>
		public void AddBuffer(WuxiaUnit unit, string bufferId, bool _is_born)
		{
			if (bufferId.IsNullOrEmpty())
			{
				Logger.LogError("要附加的BufferId是空值");
				return;
			}
			// Any failure here, including one in the nested AddBuffer, is only logged, so the
			// caller gets no signal that nothing was attached.
			try
			{
				// The path is GameConfig's format filled with the current language and the id plus
				// .json, and only the first parsed record is attached.
				string path = string.Format(GameConfig.ButtleBufferPath, GameConfig.Language, bufferId + ".json");
				string json = res.LoadString(path);
				FileHelpers.FileHelperEngine<Buffer> engine = new FileHelpers.FileHelperEngine<Buffer>(System.Text.Encoding.UTF8);
				Buffer buffer = engine.ReadString(json)[0];
				AddBuffer(unit, buffer, _is_born);
			}
			catch
			{
				Logger.LogError($"附加Buffer : {bufferId} 失敗");
			}
		}

		/// <summary>
		/// 對戰斗單位附加Buffer
		/// </summary>
		/// <param name="unit">戰斗單位</param>
		/// <param name="buffer">Buffer</param>
		/// <param name="is_born">是否剛創建 (一定要等buffer創建完並且也創建好buffer表的資料才能執行BufferAdd)</param>
		public void AddBuffer(WuxiaUnit unit, Buffer buffer, bool is_born)
		{
			if(unit == null)
			{
				Logger.LogError("要附加Buffer的對象是空的");
				return;
			}
			if(buffer == null)
			{
				Logger.LogError("要附加的Buffer是空的");
				return;
			}
			// There is one entry per unit and buffer id. Re-adding refreshes Times, stacks overlay
			// only when the new overlay is at least 1, and reruns the BufferAdd nodes without
			// subscribing anything again.
			if (IsExist(unit.UnitID, buffer.Id))
			{
				BufferInfo info = BufferList.Find((i) => i.UnitId == unit.UnitID && i.BufferId == buffer.Id);
				info.Times = buffer.Times;
				if (buffer.Overlay >= 1)
				{
					info.Overlay += buffer.Overlay;
				}
				if (info.Table.BufferEffect.Output is BufferRootNode effect)
				{
					for (int i = 0; i < effect.child.Count; i++)
					{
						BufferEventNode bufferExcute = effect.child[i];
						if (bufferExcute.eventType == BufferTiming.BufferAdd)
						{
							bufferExcute.OnEvent();
						}
					}
				}
				return;
			}
			// OnBufferRemoved points back to RemoveBuffer, which lets the info take itself out of
			// this list.
			BufferInfo addBufferInfo = new BufferInfo(unit, buffer, manager)
			{
				Times = buffer.Times,
				IsBorn = is_born,
				OnBufferRemoved = this.RemoveBuffer
			};
			// Unlike the refresh path, the overlay is added here without the at-least-1 check.
			addBufferInfo.Overlay += buffer.Overlay;
			BufferList.Add(addBufferInfo);
			if (addBufferInfo.Table.BufferEffect.Output is BufferRootNode root)
			{
				// Variables are cleared and set before any node runs, so the effect nodes see this
				// manager and this BufferInfo instead of values left from an earlier use of the
				// same table.
				addBufferInfo.Table.BufferEffect.Variables.Clear();
				addBufferInfo.Table.BufferEffect.SetVariable("WuxiaBattleManager", manager);
				addBufferInfo.Table.BufferEffect.SetVariable("BufferInfo", addBufferInfo);

				for(int i = 0; i < root.child.Count; i++)
				{
					BufferEventNode bufferExcute = root.child[i];
					if (bufferExcute.eventType == BufferTiming.BufferAdd)
					{
						bufferExcute.OnEvent();
					}
					else
					{
						// Other timings wait for OnBufferEvent. The indexer read here throws if
						// Initialized has not created the key.
						BufferEvents[bufferExcute.eventType] += bufferExcute.OnEvent;
					}
				}
			}
		}

		/// <summary>
		/// 移除戰斗單位的Buf
		/// </summary>
		/// <param name="_unit">戰斗單位</param>
		/// <param name="_bufferId">BufferId</param>
		public void RemoveBuffer(WuxiaUnit _unit, string _bufferId)
		{
			if (_bufferId.IsNullOrEmpty())
			{
				Logger.LogError("要附加的BufferId是空值");
				return;
			}
			if (_unit == null)
			{
				Logger.LogError("要移除Buffer的對象是空的");
				return;
			}
			if (!IsExist(_unit.UnitID, _bufferId))
			{
				Logger.LogError("該對象沒有此Buffer => unit = " + _unit.UnitID + "  /Buffer = " + _bufferId);
				return;
			}
			BufferInfo info = BufferList.Find((i) => i.UnitId == _unit.UnitID && i.BufferId == _bufferId);
			// This fires every subscribed BufferRemove callback, including those of other buffers.
			// It runs before unsubscribing, so the removed buffer's own handlers are still called.
			BufferEvents[BufferTiming.BufferRemove]?.Invoke();
			BufferList.Remove(info);
			UnRegistered(info);
		}

		/// <summary>
		/// 判定Buffer是否存在
		/// </summary>
		public bool IsExist(string unitId, string bufferId) => BufferList.Exists((info) => info.UnitId == unitId && info.BufferId == bufferId);

		/// <summary>
		/// 取得相對應的戰斗單位的Buffer
		/// </summary>
		public BufferInfo GetBuffer(string _bufferId)
		{
			// Matches only the buffer id. If several units hold that buffer, the first one added
			// is returned, and null is returned when none match.
			BufferInfo info = BufferList.Find((i) => i.BufferId == _bufferId);
			return info;
		}

		/// <summary>
		/// 清空戰斗單位的Buffers
		/// </summary>
		public void RemoveAll()
		{
			// Unsubscribes every entry but, unlike RemoveBuffer, fires no BufferRemove callbacks.
			for(int i = 0; i < BufferList.Count; i++)
			{
				UnRegistered(BufferList[i]);
			}
			BufferList.Clear();
		}

		/// <summary>
		/// 取消綁定BufferTiming事件
		/// </summary>
		private void UnRegistered(BufferInfo info)
		{
			if (info.Table.BufferEffect.Output is BufferRootNode effect)
			{
				for (int i = 0; i < effect.child.Count; i++)
				{
					BufferEventNode bufferExcute = effect.child[i];
					// Removes every child, BufferAdd ones included. Removing a handler that was
					// never subscribed leaves the delegate unchanged.
					BufferEvents[bufferExcute.eventType] -= bufferExcute.OnEvent;
				}
			}
		}


		/// <summary>
		/// 取得該戰斗單位所有Buff的特定數據加總
		/// </summary>
		public int this[NurturanceProperty prop]
		{
			get
			{
				// Sums the property across all held buffers of every unit, and an empty list gives
				// 0.
				int value = 0;
				for (int i = 0; i < BufferList.Count; i++)
				{
					value += BufferList[i].BufferAttributes[prop];
				}
				return value;
			}
		}

		/// <summary>
		/// 取得該戰斗單位所有Buff的特定數據加總
		/// </summary>
		public int this[BattleProperty prop]
		{
			get
			{
				int value = 0;
				for (int i = 0; i < BufferList.Count; i++)
				{
					value += BufferList[i].BufferAttributes[prop];
				}
				return value;
			}
		}

		/// <summary>
		/// 取得該戰斗單位所有Buff的特定數據加總
		/// </summary>
		public byte this[BattlePositiveState prop]
		{
			get
			{
				byte value = 0;
				for (int i = 0; i < BufferList.Count; i++)
				{
					value += BufferList[i].BufferAttributes[prop];
				}
				return value;
			}
		}

		/// <summary>
		/// 取得該戰斗單位所有Buff的特定數據加總
		/// </summary>
		public byte this[BattleNegativeState prop]
		{
			get
			{
				byte value = 0;
				for (int i = 0; i < BufferList.Count; i++)
				{
					value += BufferList[i].BufferAttributes[prop];
				}
				return value;
			}
		}

		/// <summary>
		/// 取得該戰斗單位所有Buff的特定數據加總
		/// </summary>
		public byte this[BattleLiberatedState prop]
		{
			get
			{
				byte value = 0;
				for (int i = 0; i < BufferList.Count; i++)
				{
					value += BufferList[i].BufferAttributes[prop];
				}
				return value;
			}
		}

		/// <summary>
		/// 取得該戰斗單位所有Buff的特定數據加總
		/// </summary>
		public byte this[BattleRestrictedState prop]
		{
			get
			{
				byte value = 0;
				for (int i = 0; i < BufferList.Count; i++)
				{
					value += BufferList[i].BufferAttributes[prop];
				}
				return value;
			}
		}


		/// <summary>
		/// Returns the internal list itself, so any change a caller makes alters the held buffers.
		/// </summary>
		public List<BufferInfo> GetBuffers() => BufferList;
	}
}
