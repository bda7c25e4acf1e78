/*
 * Plain data for a key prompt: which keys, a joystick number, a stick direction type and
 * explanation text.
 */
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Controller;

namespace Fenratro.UI
{
    public class KeyInfo
    {
        public enum WayType { LR, UD ,All }  //ex.(摇杆)左右,上下

        public List<Key> Keys = new List<Key>();
        public int JoystickNum=1;
        public WayType currentWayType = WayType.All;
        public string Explanation = "";
    }
}
