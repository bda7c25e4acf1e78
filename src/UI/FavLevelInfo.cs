/*
 * Holds one favorability level's lock flag, current flag, title and text for display.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class FavLevelInfo
    {
        //是否锁定
        public bool IsLock;
        //当前等级
        public bool IsCurrent;
        //好感度标题
        public string Title;
        //好感度描述
        public string Content;
    }
}
