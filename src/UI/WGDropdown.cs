/*
 * Wraps an option dropdown widget. ShowDropdown fills it from an OptionItemInfo, selects the
 * current index, routes value changes to the info's DropEvent and open events to its DropDown
 * callback, and shows the widget. Value changes reach OnDropValueChange through a listener added
 * once in Init; it looks up the text in dropList and raises OnSelectValue and OnDropDownChanged.
 * Key input from the dropdown returns through OnKeyDown, which reports to OnCancel.
 */
using System;
using Fenratro.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGDropDown : UIWidget
    {
        public WGText dropTitle;
        public WGOptionDropDown drop;

        public Action<string, int> OnSelectValue;
        public Action OnPressed;
        public Action<Key> OnCancel;

        protected string selectText;
        protected System.Collections.Generic.List<string> dropList;
        private UnityEngine.Events.UnityAction<int> dropValueListener;

        [SerializeField] Animator MenuAnimator;

        public DropDownEvent OnDropDownChanged = new DropDownEvent();

        [Serializable]
        public class DropDownEvent : UnityEngine.Events.UnityEvent<string, int> { }

        public void ShowDropdown(OptionItemInfo data)
        {
            // Init resets dropList, so UpdateDropList must run before any value change reads from
            // it.
            Init();
            UpdateDropList(data.DropList);
            SetCurrent(data.CurrentIndex);
            OnDropDownChanged.RemoveAllListeners();
            // Listeners are cleared before adding, so repeated ShowDropdown calls don't stack
            // handlers; the handler reads drop.value when it runs, not its arguments.
            OnDropDownChanged.AddListener((a, b) => { data.DropEvent.Invoke(data.DropList[drop.value], drop.value); });
            drop.OnDropOpen.RemoveAllListeners();
            // Passes whether the dropdown animator's base layer is in its Close state, together
            // with this widget.
            drop.OnDropOpen.AddListener((a) => { data.DropDown.Invoke(drop.dropDownAni.GetCurrentAnimatorStateInfo(0).IsName("Close"), this); });
            drop.KeyDown = OnKeyDown;
            OnPressed = Pressed;
            Show();
        }

        public void HideDropdown()
        {
            Hide();
        }

        public void Pressed()
        {
            drop.Show();
        }

        public void OnKeyDown(Key key)
        {
            switch (key)
            {
                case Key.Submit:
                    // Submit only reports. Cancel first re-raises the current value, then closes
                    // the list, then reports, so listeners see the selection left on screen.
                    OnCancel(key);
					break;
				case Key.Cancel:
                    drop.onValueChanged.Invoke(drop.value);
                    drop.Hide();
                    OnCancel(key);
                    break;
            }
        }

        public void SetCurrent(string name)
        {
            // Names that are not found fall back to the first option.
            int index = drop.options.FindIndex(s => s.text == name);
            if (index < 0) index = 0;
            drop.value = index;
        }

        public void SetCurrent(int val)
        {
            drop.value = val;
        }

        public override void Init(UIController controller = null)
        {
            dropList = new System.Collections.Generic.List<string>();
            drop.dropDownAni = MenuAnimator;
            // The value listener is added only once, though ShowDropdown calls Init every time.
            if (dropValueListener == null)
            {
                dropValueListener = (a) => { OnDropValueChange(drop); };
                drop.onValueChanged.AddListener(dropValueListener);
            }
        }

        public void SetTitle(string drop = "")
        {
            dropTitle.Text = drop;
        }

        /// <summary>
        /// The index comes from drop.value and must lie within dropList, which UpdateDropList keeps
        /// equal to the option list.
        /// </summary>
        public virtual void OnDropValueChange(Dropdown drop)
        {
            selectText = "";
            int index = drop.value;
            selectText = dropList[index];

            OnSelectValue?.Invoke(selectText, index);
            OnDropDownChanged?.Invoke(selectText, index);
        }

        void UpdateDrop(System.Collections.Generic.List<string> list)
        {
            drop.ClearOptions();
            var o = new System.Collections.Generic.List<Dropdown.OptionData>();

            for (int i = 0; i < list.Count; i++)
            {
                o.Add(new Dropdown.OptionData(list[i]));
            }
            drop.AddOptions(o);
        }

        /// <summary>
        /// res needs at least one entry, because the first one is read as the initial text; the
        /// options are then rebuilt from the copied list.
        /// </summary>
        public virtual void UpdateDropList(System.Collections.Generic.List<string> res)
        {
            dropList.Clear();
            dropList.AddRange(res.ToArray());
            selectText = dropList[0];
            UpdateDrop(dropList);
        }
    }
}
