/*
 * Pairs a ClickType with a remarks string. TargetComponent carries one of these.
 */
using Fenratro.Data;

namespace Fenratro.Features
{
    /// <summary>
    /// 互動資訊
    /// </summary>
    public class InteractiveInfo
    {
        public ClickType ClickType { get; set; }

        public string Remarks { get; set; }
    }
}
