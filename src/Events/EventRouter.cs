/*
 * Routes EventArgs objects to listeners keyed by the exact runtime type of the event. Listeners
 * are held through weak references grouped by event type. The constructor builds the built-in
 * handlers, whose base constructors register them, and keeps strong references to them in a list.
 * Send dispatches at once and prunes listeners that have been collected. The buffered overload
 * queues events until Update drains them in arrival order. TalkEventArgs, the dialogue request, is
 * declared alongside.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.Flow.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fenratro.Events
{
    /// <summary>
    /// 事件選項
    /// </summary>
    public class TalkEventArgs : EventArgs
    {
        /// <summary>
        /// 預設對話對象
        /// </summary>
        public Entity Owner { get; set; }

        /// <summary>
        /// 開始對話的編號
        /// </summary>
        public string TalkId { get; set; }

        /// <summary>
        /// TalkEventHandler passes this, together with OnUIEnd, to UITalk.SetFirstTalk when the
        /// dialogue starts.
        /// </summary>
        public Action OnViewHide { get; set; }

        /// <summary>
        /// ui是否暫停
        /// </summary>
        public bool OnUIEnd { get; set; } = true;
    }


    public class EventRouter : IEventRouter
    {
        public EffectEventHandler EffectHandler { get; private set; }

        /// <summary>
        /// 兵器展開處理器
        /// </summary>
        public UnfoldingWeaponEventHandler UnfoldingWeaponEventHandler { get; private set; }

        public BattleVoiceEventHandler BattleVoiceEventHandler { get; private set; }

        public BattleHitEventHander BattleHitEventHander { get; private set; }

        public BattleMoveEventHander BattleMoveEventHander { get; private set; }

        public BattleCatahEventHander BattleCatahEventHander { get; private set; }

        public ObjectCreateHandler ObjectHandler { get; private set; }

        /// <summary>
        /// Maps an event type to weak references of its listeners. A key is dropped when its last
        /// reference goes, so every key present has at least one entry.
        /// </summary>
        readonly Dictionary<Type, List<WeakReference>> eventListener 
            = new Dictionary<Type, List<WeakReference>>();

        /// <summary>
        /// Scratch list reused by Send to collect dead references, so removal happens after the
        /// index loop and its indices stay valid.
        /// </summary>
        readonly List<WeakReference> willRemove = new List<WeakReference>();

        /// <summary>
        /// Events queued by the buffered Send overload, dispatched in order by Update.
        /// </summary>
        readonly List<EventArgs> bufferedEvents = new List<EventArgs>();

        #region 全局事件處理註冊, 不需要可移除

        /// <summary>
        /// Strong references to the built-in handlers; without them the weak references in
        /// eventListener would be the only ones, and the handlers could be collected.
        /// </summary>
        private List<IEventListener> listener = new List<IEventListener>();

        #endregion


        /// <summary>
        /// Each handler registers itself through its GlobalEventHandler base constructor as it is
        /// created, so eventListener is filled during this constructor.
        /// </summary>
        public EventRouter(IResourceProvider resource, ICoroutineRunner runner, EntityWorld world)
        {
            // 播放聲音
            listener.Add(new SoundEventHandler(this, resource));
            // 對話事件
            listener.Add(new TalkEventHandler(this));
            // 特效事件
            EffectHandler = new EffectEventHandler(this, resource, runner);
            listener.Add(EffectHandler);
            // 兵器展開事件
            this.UnfoldingWeaponEventHandler = new UnfoldingWeaponEventHandler(this, resource, runner);
            listener.Add(this.UnfoldingWeaponEventHandler);
            // 戰鬥喊叫
            this.BattleVoiceEventHandler = new BattleVoiceEventHandler(this, resource);
            this.listener.Add(this.BattleVoiceEventHandler);

            this.BattleHitEventHander = new BattleHitEventHander(this);
            this.listener.Add(this.BattleHitEventHander);

            this.BattleMoveEventHander = new BattleMoveEventHander(this);
            this.listener.Add(this.BattleHitEventHander);

            this.BattleCatahEventHander = new BattleCatahEventHander(this);
            this.listener.Add(this.BattleCatahEventHander);

             ObjectHandler = new ObjectCreateHandler(this,resource);
            listener.Add(ObjectHandler);
        }

        #region 事件註冊與刪除

        /// <summary>
        /// 註冊事件處理器
        /// </summary>
        /// <typeparam name="T">事件類別</typeparam>
        /// <param name="listener">事件處理器</param>
        public void AddListener<T>(IEventListener<T> listener) where T : EventArgs
        {
            //  只支援泛型參數為事件類別的接口
            foreach (Type listenerType in listener.GetType().GetInterfaces())
            {
                // A listener that implements IEventListener<> for several event types is
                // registered once per type; non-generic interfaces such as IEventListener are
                // skipped.
                if (!listenerType.IsGenericType)
                    continue;
                if (listenerType.GetGenericTypeDefinition() != typeof(IEventListener<>)) 
                    continue;
                
                Type eventType = listenerType.GetGenericArguments()[0];
                // Duplicates are not checked, so adding the same listener twice makes Send call it
                // twice.
                WeakReference weakReference = new WeakReference(listener);
                if (eventListener.ContainsKey(eventType))
                {
                    eventListener[eventType].Add(weakReference);
                }
                else
                {
                    List<WeakReference> ls = new List<WeakReference>();
                    eventListener.Add(eventType, ls);
                    ls.Add(weakReference);
                }
            }
        }

        /// <summary>
        /// 刪除事件處理器
        /// </summary>
        /// <typeparam name="T">事件類型</typeparam>
        /// <param name="listener">事件處理器</param>
        public void RemoveListener<T>(IEventListener<T> listener) where T : EventArgs
        {
            foreach (Type listenerType in listener.GetType().GetInterfaces())
            {
                if (!listenerType.IsGenericType)
                    continue;
                if (listenerType.GetGenericTypeDefinition() != typeof(IEventListener<>))
                    continue;

                Type eventType = listenerType.GetGenericArguments()[0]; 
                if (eventListener.ContainsKey(eventType))
                {
                    List<WeakReference> weakReferences = eventListener[eventType];
                    // Finds the first reference whose target is this listener; if none matches,
                    // Remove gets null and the list stays unchanged.
                    WeakReference reference = weakReferences.Find(
                        item => item.Target == listener);
                    weakReferences.Remove(reference);

                    // Dropping empty lists keeps every registered type with at least one
                    // reference.
                    if (weakReferences.Count == 0)
                    {
                        eventListener.Remove(eventType);
                    }
                }
                else
                {
                    Logger.Log($"{eventType.Name} 無此型別的事件處理器 !!", Logger.LogLevel.ERROR);
                }
            }
        }
        #endregion


        #region 事件派發

        /// <summary>
        /// 事件發送
        /// </summary>
        public void Send<T>(T e) where T : EventArgs
        {
            // The lookup uses the runtime type, so a subclass event reaches only listeners
            // registered for that exact subclass, not those for its base.
            Type type = e.GetType();
            if (eventListener.ContainsKey(type))
            {
                List<WeakReference> weakReferences = eventListener[type];
                for (int index = 0; index < weakReferences.Count; index++)
                {
                    // A collected listener is not called; its reference is queued and removed
                    // after the loop.
                    if (weakReferences[index].IsAlive)
                    {
                        #region 全局事件處理註冊
                        // Calls the non-generic OnEvent(EventArgs), which GlobalEventHandler casts
                        // back to its typed overload.
                        IEventListener eventHander = weakReferences[index].Target as IEventListener;
                        #endregion
                        eventHander.OnEvent(e);
                    }
                    else
                    {
                        willRemove.Add(weakReferences[index]);
                    }
                }
                for (int index = 0; index < willRemove.Count; index++)
                {
                    weakReferences.Remove(willRemove[index]);
                }
                // A list can only have become empty when something was pruned, so the key is
                // checked only in that case.
                if (willRemove.Count > 0)
                {
                    willRemove.Clear();
                    if (weakReferences.Count == 0)
                    {
                        eventListener.Remove(type);
                    }
                }
            }
            else
            {
                Logger.Log($"{type.Name} 無此型別的事件處理器 !!", Logger.LogLevel.ERROR);
            }
        }

        /// <summary>
        /// 事件發送
        /// </summary>
        /// <param name="buffered">是否加入事件緩沖區, true 撥放完事件后才執行該事件</param>
        public void Send<T>(T e, bool buffered) where T : EventArgs
        {
            // Queues the event; it is dispatched by the next Update.
            bufferedEvents.Add(e);
        }

        public void Update()
        {
            if (bufferedEvents.Count == 0)
                return;

            // Events buffered during this drain, for example by handlers, are appended and sent in
            // the same Update in FIFO order. Send receives them as EventArgs but routes by runtime
            // type, so dispatch still matches.
            while (bufferedEvents.Count > 0)
            {
                Send(bufferedEvents[0]);
                bufferedEvents.RemoveAt(0);
            }

            bufferedEvents.Clear();
        }
        #endregion
    }
}
