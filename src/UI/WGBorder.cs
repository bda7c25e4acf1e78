/*
 * Selectable frame that swaps between its normal and selected border objects; selecting reports
 * itself through onSelect, while deselecting notifies no one.
 */
namespace Fenratro.UI
{
    using System;
    using UnityEngine;

    
    public class WGBorder : UIWidget
    {
        public GameObject Border;
        public GameObject Border_Select;

        public Action<WGBorder> onSelect;
        
        public void OnSelect()
        {
            Border.SetActive(false);
            Border_Select.SetActive(true);
            onSelect?.Invoke(this);
        }

        public void OnDeSelect()
        {
            Border.SetActive(true);
            Border_Select.SetActive(false);
        }
    }
}
