using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenratro.Animation;
using UnityEngine;
using UnityEngine.Events;

namespace Fenratro.UI
{
    /// <summary>
    /// Panel of the animation-effect editor for the effect's events: a list of them (time and
    /// kind) to choose from, the chosen one's values as text fields, its colour on the time line
    /// and a button that plays the animation from it. Built in code, like WGUserSetPanel.
    /// </summary>
    public class WGEventNodePanel : UIWidget
    {
        private static readonly string[] ColorNames = { "white", "green", "red", "black", "yellow", "blue", "magenta", "gray", "cyan" };

        public Action<string, int> OnSelectValue;
        public Action<int> OnNodeColorChange;
        public Action OnTryPlayClick;

        private WGInputDropDown events;
        private WGDropDown colors;
        private Transform values;
        private CtrlAnimEffectEditor controller;

        /// <summary>
        /// Builds the widgets once; later calls do nothing.
        /// </summary>
        public override void Init(UIController controller)
        {
            if (this.controller != null) return;
            this.controller = controller as CtrlAnimEffectEditor;
            FenratroUILayout.BeginArea(Vector3.zero, transform);
            events = FenratroUILayout.InputDropDown("events", "9000000", "9000003", new Vector3(0, 30, 0), (text, index) => OnSelectValue?.Invoke(text, index));
            events.Init();
            colors = FenratroUILayout.DropDown("colors", "Color", new Vector3(0, 30, 0));
            colors.Init();
            colors.UpdateDropList(ColorNames.ToList());
            colors.OnSelectValue += (text, index) => OnNodeColorChange?.Invoke(index);
            FenratroUILayout.ButtonBar("tryPlay", 200f, 30f, new Vector3(0, 30, 0), new[] { "Play" }, new UnityAction[] { () => OnTryPlayClick?.Invoke() });
            FenratroUILayout.EndArea();
            values = new GameObject("values").transform;
            values.SetParent(transform, false);
        }

        /// <summary>
        /// Lists the events and shows the values of the chosen one (none when it is null).
        /// </summary>
        public void ShowEvents(List<AnimatorEventNode> list, AnimatorEventNode selected, int color)
        {
            ShowList(list, selected);
            ShowValues(selected, color);
        }

        /// <summary>
        /// Lists the events again in their order, the chosen one shown as chosen; its values stay.
        /// </summary>
        public void ShowList(List<AnimatorEventNode> list, AnimatorEventNode selected)
        {
            events.UpdateDropList(list.Select(node => $"{node.time:0.00} {ModelAnimEffectEditor.NameOf(node)}").ToList());
            events.drop.SetValueWithoutNotify(Math.Max(0, list.IndexOf(selected)));
        }

        /// <summary>
        /// A text field for each value of the event, each edit sent to the controller.
        /// </summary>
        public void ShowValues(AnimatorEventNode node, int color)
        {
            while (values.childCount > 0) DestroyImmediate(values.GetChild(0).gameObject);
            if (node == null) return;
            colors.SetCurrent(color);
            FenratroUILayout.BeginArea(Vector3.zero, values);
            foreach (FieldInfo field in ModelAnimEffectEditor.ValuesOf(node))
            {
                WGInputField input = FenratroUILayout.InputField(field.Name, ModelAnimEffectEditor.LabelOf(field), new Vector3(0, 30, 0));
                input.SetText(ModelAnimEffectEditor.TextOf(node, field));
                input.OnValueChanged += text => controller.OnValueInput(node, field, text);
            }
            FenratroUILayout.EndArea();
        }
    }
}
