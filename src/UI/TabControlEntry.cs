/*
 * Pairs a tab button with its panel; both are set in the Unity Inspector through serialized fields
 * and exposed as read-only properties.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    [Serializable]
    public class TabControlEntry
    {
        [SerializeField]
        private GameObject panel = null;
        [SerializeField]
        private Button tab = null;

        public GameObject Panel 
        { 
            get
            {
                return panel;
            }
        }

        public Button Tab
        {
            get
            {
                return tab;
            }
        }
    }
}
