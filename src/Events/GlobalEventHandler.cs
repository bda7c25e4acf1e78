/*
 * Base class for router-registered listeners. The constructor registers the instance with the
 * router for T, and the finalizer unregisters it. The untyped OnEvent casts its argument to T and
 * forwards it to the virtual typed overload.
 */
using System;

namespace Fenratro.Events
{
    /// <summary>
    /// 全局事件處理器
    /// <para>構造時向事件路由器註冊, 解構時移除</para>
    /// </summary>
    /// <typeparam name="T">事件類別</typeparam>
    public class GlobalEventHandler<T> : IEventListener<T>, IEventListener where T : EventArgs
    {
        protected EventRouter router;

        public GlobalEventHandler(EventRouter router)
        {
            this.router = router;
            this.router.AddListener<T>(this);
        }

        ~GlobalEventHandler()
        {
            router.RemoveListener<T>(this);
        }

        public void OnEvent(EventArgs e)
        {
            // A non-T argument becomes null here; the router delivers only by exact type, so the
            // cast matches.
            OnEvent(e as T);
        }

        public virtual void OnEvent(T e)
        {
        }
    }
}
