/*
 * Entry in a favorability list. It can be locked, which hides its content behind a mask and a lock
 * background. Its title is styled by whether it is the current entry.
 */
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;
namespace Fenratro.UI
{
    public class WGFavorability : UIWidget
    {
		[SerializeField]
		private Text title;
		[SerializeField]
		private Text content;
		[SerializeField]
		private GameObject mask;
		[SerializeField]
		private GameObject lock_bg;

		public void LockFavorability(bool _is_lock)
		{
			content.gameObject.SetActive(!_is_lock);
			mask.SetActive(_is_lock);
			lock_bg.SetActive(_is_lock);
		}
		public void SetFavorability(bool _iscurrent,string _title,string _content)
		{
			// The current entry gets a larger title, 40 against 36, and its own colour; the texts
			// are set the same way in both branches.
			if (_iscurrent)
			{
				title.color = new Color(173.0f / 255.0f, 13.0f / 255.0f, 0.0f / 255.0f);
				title.fontSize = 40;
				title.text = _title;
				content.text = _content;
			}
			else
			{
				title.color = new Color(111.0f / 255.0f, 68.0f / 255.0f, 28.0f / 255.0f);
				title.fontSize = 36;
				title.text = _title;
				content.text = _content;
			}
        }
    }
}
