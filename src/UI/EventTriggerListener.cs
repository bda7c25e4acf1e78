/*
 * Attaches pointer and selection callbacks to a GameObject. Get returns the existing listener or
 * adds one, and each overridden EventTrigger handler calls its matching delegate, if one is set,
 * with the GameObject and the stored parameter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace Fenratro.UI
{
    /// <summary>
    /// 用於註冊事件(EventTriggerType), 可以把物件丟進 pass 裡面
    /// 切記, 需要有碰撞體
    /// 其他資料 https://docs.unity3d.com/ScriptReference/EventSystems.EventTriggerType.html
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        /// <summary>
        /// Every callback receives the listening GameObject and the parameter object set on this
        /// listener.
        /// </summary>
        public delegate void VoidDelegate(GameObject go, object parameter);
        public VoidDelegate onClick;
        public VoidDelegate onDown;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;
        public VoidDelegate onUp;
        public VoidDelegate onSelect;
        public VoidDelegate onUpdateSelect;
        /// <summary>
        /// Shared by all the callbacks; set it before events fire to pass context to them.
        /// </summary>
        public object parameter;

        /// <summary>
        /// Reuses an existing component, so repeated calls on one GameObject share one listener and
        /// its delegates.
        /// </summary>
        static public EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null) listener = go.AddComponent<EventTriggerListener>();
            return listener;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null) onClick(gameObject, parameter);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null) onDown(gameObject, parameter);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null) onEnter(gameObject, parameter);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null) onExit(gameObject, parameter);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null) onUp(gameObject, parameter);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            if (onSelect != null) onSelect(gameObject, parameter);
        }

        public override void OnUpdateSelected(BaseEventData eventData)
		{
			if (onUpdateSelect != null) onUpdateSelect(gameObject, parameter);
		}
	}
}
