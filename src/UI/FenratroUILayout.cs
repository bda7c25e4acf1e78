/*
 * Lays out widgets in code from a shared static area and cursor. BeginArea must be called before
 * any widget method, because Create parents each new object under the area and places it at the
 * cursor. Each widget method instantiates a prefab through Create, sets its localized text and
 * hooks up the given callbacks. EndArea clears the state. Because the state is static, only one
 * area can be built at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Builds editor widgets in code, one under another, inside an area: each widget is made from
    /// its view under UI/Layout/, placed at the area's cursor (plus the given offset), and the
    /// cursor moves down by the widget's height (the offset's y) and by each Space. Texts that are
    /// string-table ids show the table's text.
    /// </summary>
    public static class FenratroUILayout
    {
        private const string LayoutPath = "UI/Layout/";

        private static Transform area;

        /// <summary>
        /// The local position of the next widget; y decreases as widgets and spaces are added.
        /// </summary>
        private static Vector3 cursor;

        public static void BeginArea(Vector3 position, Transform anchor)
        {
            area = anchor;
            cursor = position;
        }

        public static void EndArea()
        {
            area = null;
            cursor = Vector3.zero;
        }

        public static void Space(float x = 0f, float y = 10f)
        {
            // Moves the cursor for every later widget, x included; the default moves it 10 units
            // down.
            cursor += new Vector3(x, -y, 0);
        }

        private static string Localize(string text)
        {
            // Null and empty texts pass through unchanged.
            if (string.IsNullOrEmpty(text)) return text;
            // Falls back to the text itself when there is no game data or no entry with that id,
            // so plain text like "Hello" shows as written.
            return Game.Data?.Get<Fenratro.Data.StringTable>(text)?.Text ?? text;
        }

        private static T Create<T>(string view, string name, Vector3 position) where T : Component
        {
            GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(LayoutPath + view));
            obj.name = name;
            // Passing false keeps the local transform, so the localPosition set next is measured
            // from the area.
            obj.transform.SetParent(area, false);
            // Only x and z offset this widget; y is not added to its position but moves the cursor
            // afterwards. For example, with the cursor at (0,0,0) and position (20,30,0), the
            // widget lands at (20,0,0) and the cursor moves to (0,-30,0).
            obj.transform.localPosition = cursor + new Vector3(position.x, 0, position.z);
            cursor += new Vector3(0, -position.y, 0);
            // Gives null if the prefab has no component of type T.
            return obj.GetComponent<T>();
        }

        public static Text LableFeild(string name, string text, Vector3 position)
        {
            Text label = Create<Text>("Label", name, position);
            label.text = Localize(text);
            return label;
        }

        public static WGInputField InputField(string name, string title, Vector3 position, Action<string> onValueChanged = null, Action<string> onEndEdit = null)
        {
            WGInputField field = Create<WGInputField>("WGInputField", name, position);
            field.SetTitle(Localize(title));
            field.OnValueChanged += onValueChanged;
            return field;
        }

        /// <summary>
        /// The default position adds no offset and does not move the cursor, so the next widget is
        /// placed at the same spot.
        /// </summary>
        public static WGInputDropDown InputDropDown(string name, string placeholderText = "", string label = "", Vector3 position = default, Action<string, int> onValueChanged = null)
        {
            WGInputDropDown drop = Create<WGInputDropDown>("WGInputDropDown", name, position);
            drop.SetTitle(Localize(placeholderText), Localize(label));
            drop.OnSelectValue += onValueChanged;
            return drop;
        }

        public static WGCheckInputDropDown CheckInputDropDown(string name, string placeholderText, string label, string buttonText, Vector3 position, Action<string, int> onUse = null)
        {
            WGCheckInputDropDown drop = Create<WGCheckInputDropDown>("WGCheckInputDropDown", name, position);
            drop.SetTitle(Localize(placeholderText), Localize(label));
            drop.SetBtnName(Localize(buttonText));
            drop.OnSelectValue += onUse;
            return drop;
        }

        public static WGDropDown DropDown(string name, string label, Vector3 position)
        {
            WGDropDown drop = Create<WGDropDown>("WGDropDown", name, position);
            drop.SetTitle(Localize(label));
            return drop;
        }

        /// <summary>
        /// A row of buttons, the i-th labelled textContent[i] and calling action[i].
        /// </summary>
        public static WGButtonBar ButtonBar(string name, float width, float height, Vector3 position, string[] textContent, UnityAction[] action)
        {
            WGButtonBar bar = Create<WGButtonBar>("WGButtonBar", name, position);
            for (int i = 0; i < textContent.Length; i++)
            {
                GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(LayoutPath + "Button"));
                // The object is named with the raw string-table id, while its label shows the
                // localized text.
                obj.name = textContent[i];
                Button button = obj.GetComponent<Button>();
                button.GetComponentInChildren<Text>().text = Localize(textContent[i]);
                // Extra texts get buttons with no listener, and extra actions are ignored: 3 texts
                // and 2 actions leave the third button without a handler.
                if (i < action.Length) button.onClick.AddListener(action[i]);
                bar.AddButton(button);
            }
            return bar;
        }

        public static Toggle Toggle(string name, string label, Vector3 position, UnityAction<bool> onValueChanged)
        {
            Toggle toggle = Create<Toggle>("Toggle", name, position);
            toggle.GetComponentInChildren<Text>().text = Localize(label);
            toggle.onValueChanged.AddListener(onValueChanged);
            return toggle;
        }
    }
}
