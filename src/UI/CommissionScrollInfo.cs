/*
 * Adds a title to the scroll entry data; WGCommissionScrollBtn shows it, and it defaults to empty.
 */
namespace Fenratro.UI
{
    /// <summary>
    /// 委託（支線）備忘錄
    /// </summary>
    public class CommissionScrollInfo : ScrollInfo
    {
        public string Title = string.Empty;
    }
}
