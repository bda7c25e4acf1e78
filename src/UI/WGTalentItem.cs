/*
 * Scroll row that lists talents in a fixed set of slots. UpdateWidget takes a List<TalentInfo> as
 * its first argument and fills the slots in order.
 */
namespace Fenratro.UI
{
    using System.Collections.Generic;
    using UnityEngine;

    public class WGTalentItem : UIWidget, IScrollItme
    {
        [SerializeField]
        private Talent[] talents = null;
        [System.Serializable]
        private class Talent
        {
            public GameObject Obj;
            public WGText name;
            public WGText description;
        }

        public RectTransform RectTransform
        {
            get
            {
                // Looked up on first access and cached after that.
                if (rectTransform == null) rectTransform = GetComponent<RectTransform>();
                return rectTransform;
            }
        }
        private RectTransform rectTransform;

        public int Index { get; set; }

        public void UpdateWidget(params object[] obj)
        {
            if (obj != null)
            {
                List<TalentInfo> infos = obj[0] as List<TalentInfo>;
                // Slots beyond the list are hidden and list entries beyond the slot count are
                // dropped, so 2 talents in 3 slots show two slots and hide the third.
                for (int i = 0; i < talents.Length; i++)
                {
                    if(i >= infos.Count)
                    {
                        talents[i].Obj.SetActive(false);
                    }
                    else
                    {
                        TalentInfo info = infos[i];
                        talents[i].Obj.SetActive(true);
                        talents[i].name.Text = info.Name;
                        talents[i].description.Text = info.Description;
                    }
                }
                Show();
            }
            else
            {
                // When the argument array is null, the row is hidden.
                Hide();
            }
        }

    }
}
