/*
 * A Unity Dropdown that takes controller input while its list is open. Opening the list in
 * CreateBlocker plays the Show trigger, raises OnDropOpen(true), turns the list children into
 * input navigations, pushes itself onto the input stack and finds the item and content rects.
 * DestroyBlocker reverses the trigger, event and push. Up and down keys move the selection through
 * the InputSelectable, while posCount tracks the selected row's place among showCount visible
 * rows. The content scrolls only when the selection sits at the top or bottom visible row.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Controller;

namespace Fenratro.UI
{
    public class WGOptionDropDown : Dropdown, IControllable
    {
        public DropOpenEvent OnDropOpen = new DropOpenEvent();

        private InputSelectable selectable;
        public Animator dropDownAni;

        public System.Action<Key> KeyDown;
        private int showCount = 3;
        private RectTransform contentItem;
        private RectTransform contentPos;
        private int posCount = 1;

        public class DropOpenEvent : UnityEngine.Events.UnityEvent<bool> { }

        protected override GameObject CreateBlocker(Canvas rootCanvas)
        {
            if (selectable == null) selectable = base.gameObject.GetComponent<InputSelectable>();
            dropDownAni.SetTrigger("Show");
            OnDropOpen.Invoke(true);
            selectable.SetAllChildToInputNavigations(true);
            // The first two collected navigations are removed before the new first entry is
            // selected.
            selectable.InputNavigations.RemoveRange(0, 2);
            selectable.CurrentSelected = selectable.InputNavigations[0];

            Game.Input.Push(this);
            contentItem = base.gameObject.GetComponentInChildren<WGBtn>().gameObject.GetComponent<RectTransform>();
            contentPos = base.gameObject.GetComponentInChildren<ScrollRect>().content.GetComponent<RectTransform>();
            // posCount restarts at 1 on each opening, matching the selection placed on navigation
            // 0.
            posCount = 1;
            return base.CreateBlocker(rootCanvas);
        }

        protected override void DestroyBlocker(GameObject blocker)
        {
            dropDownAni.SetTrigger("Close");
            OnDropOpen.Invoke(false);
            Game.Input.Pop(this);
            base.DestroyBlocker(blocker);
        }

        #region IControllable
        public void OnKeyDown(Key key)
        {
            switch (key)
            {
                case Key.LeftAxisUp:
                    int index = selectable.InputNavigations.IndexOf(selectable.CurrentSelected);
                    // At the top visible row, moving up lowers the content's y by one item height.
                    // Otherwise only posCount drops.
                    if (posCount == 1) contentPos.anchoredPosition = new Vector2(0, contentPos.anchoredPosition.y - contentItem.sizeDelta.y);
                    else if (posCount > 1) posCount--;
                    break;
                case Key.LeftAxisDown:
                    index = selectable.InputNavigations.IndexOf(selectable.CurrentSelected);
                    // Example: with showCount 3 and index 4, the content moves to 3 item heights.
                    if (index + 2 > showCount && posCount == showCount) contentPos.anchoredPosition = new Vector2(0, (index + 2 - showCount) * contentItem.sizeDelta.y);
                    else if (posCount < showCount) posCount++;
                    break;
                case Key.Submit:
                    // Submit reports Cancel to the KeyDown listener and then still reaches the
                    // selectable below.
                    KeyDown.Invoke(Key.Cancel);
                    break;
                case Key.Cancel:
                    // Cancel is forwarded only while the Show state is playing, and it returns
                    // before the selectable sees it either way.
                    if (!dropDownAni.GetCurrentAnimatorStateInfo(0).IsName("Show")) return;
                    KeyDown.Invoke(key);
                    return;
            }
            selectable?.OnKeyDown(key);
        }

        public void OnKeyUp(Key key)
        {
        }

        public void OnKeyHeld(Key key)
        {
            int index;
            switch (key)
            {
                case Key.LeftAxisUp:
                    index = selectable.InputNavigations.IndexOf(selectable.CurrentSelected);
                    if (posCount == 1) contentPos.anchoredPosition = new Vector2(0, contentPos.anchoredPosition.y - contentItem.sizeDelta.y);
                    else if (posCount > 1) posCount--;
                    break;
                case Key.LeftAxisDown:
                    index = selectable.InputNavigations.IndexOf(selectable.CurrentSelected);
                    // The held version uses index + 1 where a single press uses index + 2; for
                    // example, with showCount 3 and index 4, the content moves to 2 item heights.
                    if (index + 1 > showCount && posCount == showCount) contentPos.anchoredPosition = new Vector2(0, (index + 1 - showCount) * contentItem.sizeDelta.y);
                    else if (posCount < showCount) posCount++;
                    break;
            }
            selectable?.OnKeyHeld(key);
        }

        /// <summary>
        /// Axis input is not used; scrolling follows the key handlers only.
        /// </summary>
        public void OnRightAxisMove(Vector2 axis)
        {
        }

        public void OnLeftAxisMove(Vector2 axis)
        {
        }

        public void OnDPadAxisMove(Vector2 axis)
        {
        }

        public void OnThirdAxisMove(float axis)
        {
        }
        #endregion
    }
}
