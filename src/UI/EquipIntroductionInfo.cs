/*
 * Adds a held count, a level and a blacksmith line to props introduction data.
 */
namespace Fenratro.UI
{
    public class EquipIntroductionInfo : PropsIntroductionInfo
    {
        public string HoldCount;
        public int Level;
        public string BlacksmithDialog;
    }
}
