using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.Controller
{
    /// <summary>
    /// A group of navigation entries that takes a form's keys: the direction keys move the
    /// selection (an entry's own neighbour first, going on past inactive or disabled ones, else
    /// the next or previous entry of the list, skipping them too, and tells the entry that had
    /// it), Submit submits the selected entry and Cancel cancels it.
    /// </summary>
    public class InputSelectable : MonoBehaviour
    {
        public List<InputNavigation> InputNavigations = new List<InputNavigation>();

        /// <summary>
        /// While set, the direction keys leave the selection where it is (a text field has the
        /// keys).
        /// </summary>
        public bool LockCurrentInput;

        private InputNavigation currentSelected;

        public InputNavigation CurrentSelected
        {
            get => currentSelected;
            set
            {
                // The event system holds one selection for all groups: the entry is selected anew
                // when another group's object took the selection since.
                var eventSystem = EventSystem.current;
                if (currentSelected == value && (value == null || eventSystem == null || eventSystem.currentSelectedGameObject == value.gameObject))
                    return;
                if (currentSelected != null && currentSelected != value)
                    currentSelected.OnDeselect();
                currentSelected = value;
                if (currentSelected != null)
                    currentSelected.OnSelect();
            }
        }

        /// <summary>
        /// Selects the given entry, or the first usable one, anew: it hears of its selection even
        /// when it already had it.
        /// </summary>
        public void SetFirstSelected(InputNavigation first = null)
        {
            CurrentSelected = null;
            CurrentSelected = first ?? InputNavigations.Find(IsUsable);
        }

        /// <summary>
        /// Rebuilds the list from the navigation entries under this object.
        /// </summary>
        public void SetAllChildToInputNavigations(bool includeInactive)
        {
            InputNavigations.Clear();
            InputNavigations.AddRange(GetComponentsInChildren<InputNavigation>(includeInactive));
        }

        /// <summary>
        /// The entry next to the selected one in that direction, or the selected one when there
        /// is none.
        /// </summary>
        public InputNavigation FindNavigation(Direction direction)
        {
            if (currentSelected == null)
                return InputNavigations.Find(IsUsable);

            InputNavigation next = currentSelected.Find(direction);
            for (int i = 0; next != null && !IsUsable(next) && i < InputNavigations.Count; i++)
                next = next.Find(direction);
            if (next != null)
                return IsUsable(next) ? next : currentSelected;

            int step = direction == Direction.Up || direction == Direction.Left ? -1 : 1;
            for (int i = InputNavigations.IndexOf(currentSelected) + step; i >= 0 && i < InputNavigations.Count; i += step)
            {
                if (IsUsable(InputNavigations[i]))
                    return InputNavigations[i];
            }
            return currentSelected;
        }

        private static bool IsUsable(InputNavigation navigation)
        {
            return navigation != null && navigation.enabled && navigation.gameObject.activeInHierarchy;
        }

        public void OnKeyDown(Key key)
        {
            if (LockCurrentInput && key != Key.Submit && key != Key.Cancel)
                return;
            InputNavigation entry = currentSelected;
            switch (key)
            {
                case Key.Up:
                    CurrentSelected = FindNavigation(Direction.Up);
                    entry?.KeyDown.Invoke(key);
                    break;
                case Key.Down:
                    CurrentSelected = FindNavigation(Direction.Down);
                    entry?.KeyDown.Invoke(key);
                    break;
                case Key.Left:
                    CurrentSelected = FindNavigation(Direction.Left);
                    entry?.KeyDown.Invoke(key);
                    break;
                case Key.Right:
                    CurrentSelected = FindNavigation(Direction.Right);
                    entry?.KeyDown.Invoke(key);
                    break;
                case Key.Submit:
                    if (currentSelected != null)
                        currentSelected.OnSubmit();
                    break;
                case Key.Cancel:
                    if (currentSelected != null)
                        currentSelected.OnCancel();
                    break;
            }
        }

        public void OnKeyUp(Key key)
        {
        }

        public void OnKeyHeld(Key key)
        {
        }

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
    }
}
