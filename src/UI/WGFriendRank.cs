using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Friendship rank as a row of marks: the first rank marks are lit.
    /// </summary>
    public class WGFriendRank : UIWidget
    {
        [SerializeField]
        private List<GameObject> marks = new List<GameObject>();

        public void SetFriendRank(int rank)
        {
            for (int i = 0; i < marks.Count; i++)
                marks[i].SetActive(i < rank);
        }
    }
}
