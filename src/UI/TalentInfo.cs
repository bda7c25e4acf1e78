/*
 * Name and description of one talent, shown in WGTalentItem slots.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class TalentInfo
    {
        public string Name;
        public string Description;
    }

}
