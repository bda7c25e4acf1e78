/*
 * Tab button that tracks an on/off state, plays Pressed or Normal on its UIDynamic, tells its
 * owning WGTab when it turns on, and raises OnIsOnChanged with its Index. Setting IsOn goes
 * through Set, which updates the flag, notifies the Tab only while active, then fires the event.
 * OnNormal sets the flag directly, with no notice and no event. Show and Hide toggle the dynamic's
 * own GameObject when it is separate from this one.
 */
using Fenratro.Controller;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

namespace Fenratro.UI
{
    /// <summary>
    /// WGTabBtn 分頁按鈕類別
    /// </summary>
    public class WGTabBtn : WGBtn
    {
        [System.Serializable]
        public class TabBtnEvent : UnityEvent<int, bool> { }

        [SerializeField]
        protected UIDynamic dynamic = null;

        [SerializeField]
        private bool isOn = false;

        public bool IsOn
        {
            get { return isOn; }
            set
            {
                // Assigning the current value returns early, so no animation or event fires.
                if (isOn == value) return;
                Set(value);
                // The trigger runs after Set, so it reflects the new state: on gives Pressed, off
                // gives Normal.
                dynamic?.SetTrigger(isOn ? GameConfig.Pressed : GameConfig.Normal);
            }
        }

        /// <summary>
        /// 按鈕事件 (int index, bool isOn)  int index 表示按鈕的索引
        /// </summary>
        public TabBtnEvent OnIsOnChanged = new TabBtnEvent();

        private InputNavigation navigation = null;

        private RectTransform rectTransform = null;

        public InputNavigation Navigation
        {
            get
            {
                if (navigation == null)
                    navigation = gameObject.GetComponentInChildren<InputNavigation>(true);
                return navigation;
            }
        }

        public RectTransform RectTransform
        {
            get
            {
                if (rectTransform == null)
                    rectTransform = gameObject.GetComponent<RectTransform>();
                return rectTransform;
            }
        }

        public int Index { get; set; }

        public WGTab Tab { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // Falls back to a UIDynamic on this object when none is assigned.
            if (dynamic == null)
                dynamic = GetComponent<UIDynamic>();
        }

        protected override void OnEnable()
        {
            // A tab that is still on when re-enabled announces itself to its Tab again.
            dynamic.gameObject.SetActive(true);
            base.OnEnable();
            if (IsOn && IsActive() && Tab != null)
                Tab.NotifyToggleOn(this);
        }

        public override void Show()
        {
            // When the dynamic lives on a child, only that child is toggled and this object stays
            // active.
            if (dynamic.gameObject != gameObject)
                dynamic.gameObject.SetActive(true);
            else
                base.Show();
        }

        public override void Hide()
        {
            if (dynamic.gameObject != gameObject)
                dynamic.gameObject.SetActive(false);
            else
                base.Hide();
        }

        private void Set(bool value)
        {
            Set(value, true);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (isOn == value)
                return;

            isOn = value;

            // The Tab hears only about turning on, and only while this button is active.
            if (Tab != null && IsActive())
            {
                if (isOn)
                {
                    isOn = true;
                    Tab.NotifyToggleOn(this);
                }
            }
            // Execute fires for both on and off.
            if (sendCallback)
                Execute();
        }

        public void Execute()
        {
            OnIsOnChanged.Invoke(Index, IsOn);
        }

        private void InternalTab()
        {
            // Flips through IsOn, so the animation and the event both fire; it does nothing while
            // inactive.
            if (!IsActive())
                return;
            IsOn = !IsOn;
        }

        public virtual void OnHighlighted()
        {
            // Hover effects are skipped while on, so the pressed look stays.
            if (IsOn)
                return;

            dynamic?.OnHighlighted();
        }

        public virtual void OnUnHighlighted()
        {
            if (IsOn)
                return;

            dynamic?.OnUnHighlighted();
        }

        public virtual void OnNormal(bool isOn)
        {
            // Bypasses Set: no Tab notice and no OnIsOnChanged. An on state plays Disabled and an
            // off state plays Normal.
            this.isOn = isOn;

            if (isOn)
                dynamic?.OnDisabled();
            else
                dynamic?.OnNormal();
        }
    }
}
