using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// The answer choices of the talk view, with the player's portrait. Pressing a choice tells
    /// the talk view its index, then sets the view's "OptionExit" trigger, whose closing animation
    /// ends the choice (UITalk.OnOptionBtnPressedExit), and closes the choices.
    /// </summary>
    public class WGOption : UIWidget
    {
        [SerializeField]
        private WGImage playerProtrait = null;

        [SerializeField]
        private List<WGOptionBtn> options = new List<WGOptionBtn>();

        private Controller.InputSelectable selectable = null;

        public Controller.InputSelectable Selectable
        {
            get
            {
                if (selectable == null)
                    selectable = GetComponent<Controller.InputSelectable>();
                return selectable;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < options.Count; i++)
            {
                options[i].Index = i;
                options[i].OnOptionBtnPressed.AddListener(OnOptionPressed);
            }
        }

        /// <summary>
        /// Shows one button per choice, in order, and hides the buttons left over.
        /// </summary>
        public void UpdateWidget(OptionInfo info)
        {
            playerProtrait.Sprite = info.PlayerHalfProtrait;
            playerProtrait.gameObject.SetActive(info.PlayerHalfProtrait != null);
            for (int i = 0; i < options.Count; i++)
            {
                bool used = i < info.Options.Count;
                options[i].gameObject.SetActive(used);
                if (used)
                    options[i].SetMessage(info.Options[i]);
            }
            Show();
        }

        public void SetAllOptionBtnHide()
        {
            for (int i = 0; i < options.Count; i++)
            {
                options[i].gameObject.SetActive(false);
            }
        }

        private void OnOptionPressed(int index)
        {
            var talk = GetComponentInParent<UITalk>();
            if (talk == null)
                return;
            talk.OnOptionBtnPressed(index);
            Hide();
            talk.GetComponent<UIDynamic>()?.SetTrigger("OptionExit");
        }
    }
}
