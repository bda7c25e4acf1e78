/*
 * Option button that shows a message and raises OnOptionBtnPressed with its own Index when
 * OnPressed is called.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Fenratro.UI
{
    public class WGOptionBtn : WGBtn
    {
        [SerializeField] private WGText message;

        public int Index;

        /// <summary>
        /// A concrete subclass, so the int event can be serialized and wired in the Inspector.
        /// </summary>
        [Serializable]
        public class OptionBtnEvent : UnityEvent<int>
        {
        }

        public OptionBtnEvent OnOptionBtnPressed = new OptionBtnEvent();

        public void SetMessage(string message)
        {
            this.message.Text = message;
        }

        public void OnPressed()
        {
            OnOptionBtnPressed?.Invoke(Index);
        }
    }
}
