/*
 * Base class for UI windows. Each window registers with the UI manager on Awake and unregisters on
 * OnDestroy, and it exposes game services through shortcut properties. Subclasses add widgets with
 * SetInputSelectable and drop them with RemoveInputSelectable. Every key and axis handler walks
 * that list in registration order and skips entries that are null, inactive or disabled. Hide and
 * Show toggle the GameObject, while Close also destroys it, which triggers the unregistering.
 */
using Fenratro.Controller;
using Fenratro.Events;
using Fenratro.FSM.Main;
using Fenratro.Resource;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class UIForm : UIBehaviour, IControllable
    {
        public enum Depth : int
        {
            Back = 0,
            Middle = 1,
            Front = 2,
            World = 3
        }

        public Depth depth;
        /// <summary>
        /// Widgets that receive forwarded input; SetInputSelectable keeps the list free of
        /// duplicates.
        /// </summary>
        protected System.Collections.Generic.List<InputSelectable> inputSelectables = new System.Collections.Generic.List<InputSelectable>(); //目前有些窗會設componet不能有List<T>

        internal IResourceProvider Resource => Game.Resource;

        internal InputManager Input => Game.Input;

        internal UIManager UI => Game.UI;

        internal Fenratro.Components.GameCamera GameCamera => Game.MainCamera;

        internal MainStateMachine FSM => Game.FSM;

        internal EventRouter EventRouter => Game.Event;

        public System.Action OnUIHide;

        #region MonoBehaviour Method

        /// <summary>
        /// Registration and removal follow the component lifecycle, so a destroyed window leaves
        /// the manager's list.
        /// </summary>
        protected override void Awake() => Game.UI.Add(this);

        protected override void OnDestroy() => Game.UI.Remove(this);

        #endregion

        public virtual void Hide() => gameObject?.SetActive(false);

        public virtual void Show() => gameObject?.SetActive(true);

        /// <summary>
        /// Destory Gameobject when call.
        /// </summary>
        public virtual void Close()
        {
            // The window is hidden at once, while Unity's Destroy removes the object at the end of
            // the current frame.
            Hide();
            Destroy(gameObject);
        }

        protected void SetInputSelectable(InputSelectable selectable)
        {
            // Duplicate adds are ignored, so each widget gets one call per input event.
            if (!inputSelectables.Contains(selectable))
            {
                inputSelectables.Add(selectable);
            }
        }

        /// <summary>
        /// 於 OnHide 時執行, 用於解除 InputSelectable
        /// </summary>
        protected void RemoveInputSelectable(InputSelectable selectable)
        {
            if (inputSelectables.Contains(selectable))
            {
                inputSelectables.Remove(selectable);
            }
        }

        /// <summary>
        /// A widget must be non-null, active itself and enabled; activeSelf ignores ancestors, so
        /// an inactive parent does not stop forwarding.
        /// </summary>
        public virtual void OnKeyDown(Key key)
        {
            for (int i = 0; i < inputSelectables.Count; i++)
            {
                if (inputSelectables[i] == null)
                    continue;
                else if (!inputSelectables[i].gameObject.activeSelf
                        || !inputSelectables[i].enabled)
                    continue;

                inputSelectables[i]?.OnKeyDown(key);
            }
        }

		/// <summary>
		/// Forwards key releases using the same filter as OnKeyDown.
		/// </summary>
		public virtual void OnKeyUp(Key key)
		{
			for (int i = 0; i < inputSelectables.Count; i++)
			{
				if (inputSelectables[i] == null)
					continue;
				else if (!inputSelectables[i].gameObject.activeSelf
						|| !inputSelectables[i].enabled)
					continue;

				inputSelectables[i]?.OnKeyUp(key);
			}
		}

        /// <summary>
        /// Forwards a held key on every call, using the same filter.
        /// </summary>
        public virtual void OnKeyHeld(Key key)
        {
            for (int i = 0; i < inputSelectables.Count; i++)
            {
                if (inputSelectables[i] == null)
                    continue;
                else if (!inputSelectables[i].gameObject.activeSelf
                        || !inputSelectables[i].enabled)
                    continue;

                inputSelectables[i]?.OnKeyHeld(key);
            }
        }

        /// <summary>
        /// This and the other axis handlers pass the raw value through with the same filter,
        /// without clamping or transforming it.
        /// </summary>
        public virtual void OnRightAxisMove(Vector2 axis)
        {
            for (int i = 0; i < inputSelectables.Count; i++)
            {
                if (inputSelectables[i] == null)
                    continue;
                else if (!inputSelectables[i].gameObject.activeSelf
                        || !inputSelectables[i].enabled)
                    continue;

                inputSelectables[i]?.OnRightAxisMove(axis);
            }
        }

        public virtual void OnLeftAxisMove(Vector2 axis)
        {
            for (int i = 0; i < inputSelectables.Count; i++)
            {
                if (inputSelectables[i] == null)
                    continue;
                else if (!inputSelectables[i].gameObject.activeSelf
                        || !inputSelectables[i].enabled)
                    continue;

                inputSelectables[i]?.OnLeftAxisMove(axis);
            }
        }

        public virtual void OnDPadAxisMove(Vector2 axis)
        {
            for (int i = 0; i < inputSelectables.Count; i++)
            {
                if (inputSelectables[i] == null)
                    continue;
                else if (!inputSelectables[i].gameObject.activeSelf
                        || !inputSelectables[i].enabled)
                    continue;

                inputSelectables[i]?.OnDPadAxisMove(axis);
            }
        }

        public virtual void OnThirdAxisMove(float axis)
        {
            for (int i = 0; i < inputSelectables.Count; i++)
            {
                if (inputSelectables[i] == null)
                    continue;
                else if (!inputSelectables[i].gameObject.activeSelf
                        || !inputSelectables[i].enabled)
                    continue;

                inputSelectables[i]?.OnThirdAxisMove(axis);
            }
        }
    }
}
