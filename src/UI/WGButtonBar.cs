/*
 * AddButton reparents a button under this bar, keeping its local layout values, and ignores a
 * button that was already added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	public class WGButtonBar : UIWidget
	{
		private List<Button> ButtonList = new List<Button>();

		public void AddButton(Button btn)
		{
			if (ButtonList.Contains(btn))
				return;
			btn.transform.SetParent(transform, false);
			ButtonList.Add(btn);
		}
	}
}
