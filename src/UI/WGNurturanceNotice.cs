/*
 * Notice badge that either shows itself with exactly one of its two markers, the new one or the
 * plain one, or hides the whole widget.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGNurturanceNotice : UIWidget
    {
        public GameObject NoticeNew;
        public GameObject NoticeMark;

        public void ShowNotice(bool isNew)
        {
            gameObject.SetActive(true);
            if (isNew)
            {
                NoticeNew.SetActive(true);
                NoticeMark.SetActive(false);
            }
            else
            {
                NoticeNew.SetActive(false);
                NoticeMark.SetActive(true);
            }
        }

        public void HideNotice()
        {
            gameObject.SetActive(false);
        }
    }
}
