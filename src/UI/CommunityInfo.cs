/*
 * Holds one community entry's portrait, party flag and selection flag for display.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class CommunityInfo
    {
        public Sprite Protrait;
        public bool IsParty;
        public bool IsSelected;
    }
}
