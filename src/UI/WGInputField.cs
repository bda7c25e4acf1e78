using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// A titled text field of the editors: reports each change of its text.
    /// </summary>
    public class WGInputField : UIWidget
    {
        [SerializeField]
        protected InputField input;

        [SerializeField]
        protected Text title;

        public Action<string> OnValueChanged;

        public string Text => input.text;

        protected override void Awake()
        {
            input.onValueChanged.AddListener(text => OnValueChanged?.Invoke(text));
        }

        public void SetTitle(string text) => title.text = text;

        /// <summary>
        /// Shows the text; listeners hear it as a change.
        /// </summary>
        public void SetText(string text) => input.text = text;
    }
}
