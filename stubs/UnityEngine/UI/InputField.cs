// Stand-in for Unity's InputField (UnityEngine.UI): holds the text being edited (shown by its
// text component), reports changes through onValueChanged and the end of an edit through onEndEdit.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        /// <summary>Called for each typed character; returns the character to insert, or '\0' to drop it.</summary>
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnValidateInput onValidateInput;

        /// <summary>The most characters the text may hold; 0 means no limit.</summary>
        public int characterLimit;

        public Text textComponent;

        [SerializeField] private string m_Text = "";

        public bool isFocused { get; private set; }

        /// <summary>Setting the text cuts it to characterLimit and reports a change through onValueChanged.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = m_Text;
                onValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Starts editing: the field takes the keyboard focus.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            isFocused = true;
        }

        /// <summary>Ends editing and reports the text through onEndEdit.</summary>
        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (isFocused) DeactivateInputField();
            else ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (textComponent != null) textComponent.text = m_Text;
        }
    }
}
