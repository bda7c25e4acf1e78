/*
 * Widget with a public Index and one text field, which SetDescription overwrites.
 */
using System;
using Fenratro.Data;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	public class WGSixTraitsPoint : UIWidget
	{
		[SerializeField]
		private WGText description;

		public int Index;

		/// <summary>
		/// 設置特質點數
		/// </summary>
		public void SetDescription(string description) => this.description.Text = description;
    }
}
