/*
 * Toggles a weapon's open and close animations on a legacy Animation component. It picks the clip
 * names by whether they contain "open" or "close", and queues the matching clip only when the
 * requested state differs from the current one.
 */
using System;
using UnityEngine;

namespace Fenratro.Actor
{
    public class WeaponAnimController : MonoBehaviour
    {
        public UnityEngine.Animation anim;
        private string openClipName = "";
        private string closeClipName = "";

        private bool isOpen = false;

        public void Awake()
        {
            if (anim == null)
                return;

            foreach (AnimationState clip in anim)
            {
                // If several clips match, the last one found wins.
                if (clip.name.Contains("open"))
                    openClipName = clip.name;
                if (clip.name.Contains("close"))
                    closeClipName = clip.name;
            }

            anim.cullingType = AnimationCullingType.AlwaysAnimate;
            // Queued at startup so the weapon begins folded, matching isOpen being false.
            anim.PlayQueued(closeClipName);
        }

        public void UnfoldingWeapons(bool unfolding)
        {
            if (anim == null)
                return;
            // Repeated requests for the same state are ignored.
            if (isOpen == unfolding)
                return;
            isOpen = unfolding;
            if (unfolding)
            {
                anim.PlayQueued(openClipName);
            }
            else
            {
                anim.PlayQueued(closeClipName);
            }
        }

        public void Start()
        {
            // isOpen is already false at this point, so this returns without queueing anything.
            UnfoldingWeapons(false);
        }

        [ContextMenu("open")]
        public void Open()
        {
            UnfoldingWeapons(true);
        }

        [ContextMenu("close")]
        public void Close()
        {
            UnfoldingWeapons(false);
        }
    }
}
