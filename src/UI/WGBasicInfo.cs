/*
 * Character basic-info widget: copies portrait, name and element sprite from a BasicInfo into
 * child widgets and shows itself.
 */
using System;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// 角色-基本資料
    /// </summary>
    public class WGBasicInfo : UIWidget
    {
        [SerializeField]
        private WGImage protrait = null;
        [SerializeField]
        private WGText fullName = null;
        [SerializeField]
        private WGImage element = null;

        /// <summary>
        /// A null info hides the widget.
        /// </summary>
        public void UpdateWidget(BasicInfo info)
        {
            if (info != null)
            {
                protrait.Sprite = info.Protrait;
                fullName.Text = info.FullName;
                element.Sprite = info.Element;
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Plain data carrier; the widget copies each field straight into an image or text.
    /// </summary>
    public class BasicInfo
    {
        public String FullName;
        public Sprite Element;
        public Sprite Protrait;
    }
}
