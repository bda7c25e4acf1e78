// Stand-in for Unity's Dropdown (UnityEngine.UI): a list of options and the chosen index.
// Show builds the list from the template (one copy of the template's Toggle per option) with a
// blocker behind it; choosing an item sets value (reported through onValueChanged) and hides it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        /// <summary>The list shown by Show: its Toggle is copied for each option.</summary>
        public RectTransform template;
        /// <summary>Shows the text of the chosen option.</summary>
        public Text captionText;

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        [SerializeField] private int m_Value;

        private GameObject list;
        private GameObject blocker;

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>Sets the chosen index without reporting it.</summary>
        public void SetValueWithoutNotify(int input)
        {
            m_Value = options.Count == 0 ? 0 : Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text ?? "" : "";
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>
        /// Opens the list of options with a blocker behind it that closes it on a click. The list is
        /// a copy of the template, which needs a Toggle below it serving as the item.
        /// </summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || list != null) return;
            if (template == null || template.GetComponentInChildren<Toggle>(true) == null)
            {
                Debug.LogError("The dropdown template is not valid: it needs a child with a Toggle serving as the item.", this);
                return;
            }
            list = Instantiate(template.gameObject, transform);
            list.name = "Dropdown List";
            list.SetActive(true);
            Toggle item = list.GetComponentInChildren<Toggle>(true);
            for (int i = 0; i < options.Count; i++)
            {
                GameObject go = Instantiate(item.gameObject, item.transform.parent);
                go.name = "Item " + i + ": " + options[i].text;
                go.SetActive(true);
                Text label = go.GetComponentInChildren<Text>(true);
                if (label != null) label.text = options[i].text;
                Toggle toggle = go.GetComponent<Toggle>();
                toggle.isOn = i == m_Value;
                int index = i;
                toggle.onValueChanged.AddListener(on => OnSelectItem(index));
            }
            item.gameObject.SetActive(false);
            Canvas canvas = GetComponentInParent<Canvas>();
            blocker = CreateBlocker(canvas != null ? canvas.rootCanvas : null);
        }

        /// <summary>Closes the list and removes its blocker.</summary>
        public void Hide()
        {
            if (list != null) Destroy(list);
            list = null;
            if (blocker != null) DestroyBlocker(blocker);
            blocker = null;
            Select();
        }

        private void OnSelectItem(int index)
        {
            value = index;
            Hide();
        }

        /// <summary>Makes the full-screen object under the root canvas that closes the list when clicked.</summary>
        protected virtual GameObject CreateBlocker(Canvas rootCanvas)
        {
            var go = new GameObject("Blocker");
            if (rootCanvas != null) go.transform.SetParent(rootCanvas.transform, false);
            go.AddComponent<Button>().onClick.AddListener(Hide);
            return go;
        }

        protected virtual void DestroyBlocker(GameObject blocker) => Destroy(blocker);

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();

        protected override void OnDisable()
        {
            if (list != null) Hide();
            base.OnDisable();
        }
    }
}
