using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Panel of the animation-effect editor for the chosen event: its value list, its colour on
    /// the time line and a button that plays the animation from it.
    /// </summary>
    public class WGEventNodePanel : UIWidget
    {
        [SerializeField] private Dropdown values;
        [SerializeField] private Dropdown colors;
        [SerializeField] private Button tryPlay;

        public Action<string, int> OnSelectValue;
        public Action<int> OnNodeColorChange;
        public Action OnTryPlayClick;

        private bool isInit = false;

        /// <summary>
        /// Binds the widgets once; later calls do nothing.
        /// </summary>
        public override void Init(UIController controller)
        {
            if (isInit) return;
            isInit = true;
            values.onValueChanged.AddListener(index => OnSelectValue?.Invoke(values.options.Count > index ? values.options[index].text : string.Empty, index));
            colors.onValueChanged.AddListener(index => OnNodeColorChange?.Invoke(index));
            tryPlay.onClick.AddListener(() => OnTryPlayClick?.Invoke());
        }
    }
}
