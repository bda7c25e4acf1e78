/*
 * Shows an attribute as a title and a gauge of level GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace Fenratro.UI {
    public class WGAttrValue : UIWidget {

        public Text Title;


        public List<GameObject> Level;

        public void SetTitle(string title) {
            Title.text = title;
        }

        /// <summary>
        /// Every level object is hidden, then the first value of them are shown. Zero or less shows
        /// none, and a value above Level.Count throws.
        /// </summary>
        public void SetLevel(int value) {
            foreach (var l in Level) {
                l.gameObject.SetActive(false);
            }
            for (int i = 0; i < value; i++) {
                Level[i].gameObject.SetActive(true);
            }
        }
    }
}
