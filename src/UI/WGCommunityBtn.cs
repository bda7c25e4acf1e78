/*
 * Scroll row button that shows one community member's portrait and party marker from a
 * CommunityInfo passed as the first argument; passing null hides the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class WGCommunityBtn : WGTabBtn, IScrollItme, IDragHandler
    {
        [SerializeField] protected WGImage protrait;
        [SerializeField] protected GameObject party;

        protected override void OnDisable() {
            base.OnDisable();
            // Index -1 makes UpdateWidget skip OnNormal until the button is given a real index
            // again.
            Index = -1;
        }

        public void OnDrag(PointerEventData eventData) {
            
        }

        public virtual void UpdateWidget(params object[] obj) {
            if (obj != null) {
                CommunityInfo communityinfo = obj[0] as CommunityInfo;                     
                protrait.Sprite = communityinfo.Protrait;
                party.SetActive(communityinfo.IsParty);
                if (Index != -1) { OnNormal(communityinfo.IsSelected); }                 
                Show();
            }
            else {
                Hide();
            }
        }
    }
}
