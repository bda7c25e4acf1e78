using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// A townsperson's portrait, name and line beside a form; no line hides it.
    /// </summary>
    public class WGNpcTalk : UIWidget
    {
        [SerializeField]
        private WGImage protrait = null;

        [SerializeField]
        private WGText talkerName = null;

        [SerializeField]
        private WGText talk = null;

        public void UpdateWidget(NPCTalk info)
        {
            if (info == null)
            {
                Hide();
                return;
            }
            protrait.Sprite = info.Protrait;
            talkerName.Text = info.Name;
            talk.Text = info.Talk;
            Show();
        }
    }
}
