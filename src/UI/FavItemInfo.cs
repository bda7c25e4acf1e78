/*
 * Carries one liked item's name and icon for a favorite slot.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class FavItemInfo
    {
        public string Name;
        public Sprite Icon;
    }
}
