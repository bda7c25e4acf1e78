using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Events;

namespace Fenratro.UI
{
    public class UIAnimationEvent : UIBehaviour
    {
        /// <summary>
        /// 觸發時機
        /// </summary>
        public enum TriggerTime
        {

            /// <summary>
            /// on event normal begin
            /// </summary>
            OnNormalEnter = 0,

            /// <summary>
            /// on event normal process
            /// </summary>
            OnNormal = 1,

            /// <summary>
            /// on event normal end
            /// </summary>
            OnNormalExit = 2,

            /// <summary>
            /// on event pressed begin
            /// </summary>
            OnPressedEnter = 3,

            /// <summary>
            /// on event pressed process
            /// </summary>
            OnPressed = 4,

            /// <summary>
            /// on event pressed end
            /// </summary>
            OnPressedExit = 5,

            /// <summary>
            /// on event highlight begin
            /// </summary>
            OnHighlightEnter = 6,

            /// <summary>
            /// on event highlight process
            /// </summary>
            OnHighlighted = 7,

            /// <summary>
            /// on event highlight end
            /// </summary>
            OnHighlightExit = 8,

            /// <summary>
            /// on event show begin
            /// </summary>
            OnShowEnter = 9,

            /// <summary>
            /// on event show process
            /// </summary>
            OnShow = 10,

            /// <summary>
            /// on event show end
            /// </summary>
            OnShowExit = 11,

            /// <summary>
            /// on event close begin
            /// </summary>
            OnCloseEnter = 12,

            /// <summary>
            /// on event close process
            /// </summary>
            OnClose = 13,

            /// <summary>
            /// on event close end
            /// </summary>
            OnCloseExit = 14,


            /// <summary>
            /// on event state one begin
            /// </summary>
            OnStateOneEnter = 100,

            /// <summary>
            /// on event state one process
            /// </summary>
            OnStateOne = 101,

            /// <summary>
            /// on event state one end
            /// </summary>
            OnStateOneExit = 102,

            /// <summary>
            /// on event state two begin
            /// </summary>
            OnStateTwoEnter = 103,

            /// <summary>
            /// on event state two process
            /// </summary>
            OnStateTwo = 104,

            /// <summary>
            /// on event state two end
            /// </summary>
            OnStateTwoExit = 105,


            /// <summary>
            /// on event disable begin
            /// </summary>
            OnDisableEnter = 106,

            /// <summary>
            /// on event disable process
            /// </summary>
            OnDisable = 107,

            /// <summary>
            /// on event disable end
            /// </summary>
            OnDisableExit = 108,
        }

        /// <summary>
        /// Several entries may share a trigger time; all matching entries run in array order.
        /// </summary>
        [System.Serializable]
        private class Event
        {
            public TriggerTime triggerTime;
            public UnityEvent animationEvent;
        }

        [SerializeField]
        private Event[] animationEvent = null;

        /// <summary>
        /// Null array or entries are skipped, so a partly filled inspector list still works.
        /// </summary>
        public void ExecuteAnimationEvent(TriggerTime triggerTime)
        {
            if (animationEvent == null) return;
            for (int i = 0; i < animationEvent.Length; i++)
            {
                if (animationEvent[i] == null) continue;

                if (animationEvent[i].triggerTime == triggerTime)
                {
                    animationEvent[i].animationEvent?.Invoke();
                }
            }
        }
    }
}
