/*
 * Edits a character's four upgradeable levels in working copies and writes them back on request.
 * SetFourAttributes must run first: it stores the character key, reads the Str, Vit, Dex and Spi
 * levels and sends them, with the point pool, to the view. The per-property Calculate methods
 * record a property and a direction and hand them to ExecuteCalculate, which moves one point
 * between the pool and that attribute and refreshes just that row. Nothing reaches the character
 * until SetFourAttributeResult runs.
 */
using Fenratro.Battle;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// 四維屬性編輯
    /// </summary>
    public class CtrlFourAttributesWindow : CtrlFrom
    {
        /// <summary>
        /// Key set by SetFourAttributes; SetFourAttributeResult looks the character up again by it,
        /// so it must not run before that call.
        /// </summary>
        private string infoId;
        private const string Description = "Description_";
        /// <summary>
        /// Working copies of the four levels plus the free point pool; edits change only these
        /// fields.
        /// </summary>
        private int str, vit, dex, spr, point;
        /// <summary>
        /// Last property and direction given to Calculate, kept so ExecuteCalculate can run with no
        /// arguments.
        /// </summary>
        private CharacterUpgradableProperty fourAttributes;
        private bool isAdd;
        private UIFourAttributesWindow view;

        public CtrlFourAttributesWindow(UIFourAttributesWindow view) : base()
        {
            this.view = view;
        }

        public void SetFourAttributes(string infoId)
        {
            this.infoId = infoId;
            CharacterInfoData character = GameData.Character[infoId];
            str = character.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Str);
            vit = character.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Vit);
            dex = character.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Dex);
            spr = character.GetUpgradeablePropertyLevel(CharacterUpgradableProperty.Spi);

            FourAttributesInfo info = new FourAttributesInfo();
            info.Str = str.ToString();
            info.Vit = vit.ToString();
            info.Dex = dex.ToString();
            info.Spr = spr.ToString();
            info.Point = point.ToString();
            info.IsEdit = true;
            view.UpdateFourAttributes(info);
        }

        /// <summary>
        /// Copies the four working values onto the character; it does no range or point checks of
        /// its own.
        /// </summary>
        public void SetFourAttributeResult()
        {
            CharacterInfoData character = GameData.Character[infoId];
            character.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Str, str);
            character.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Vit, vit);
            character.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Dex, dex);
            character.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Spi, spr);
        }

        public void SetStrDescription()
        {
            SetDescription(CharacterUpgradableProperty.Str);
        }

        public void SetVitDescription()
        {
            SetDescription(CharacterUpgradableProperty.Vit);
        }
        public void SetDexDescription()
        {
            SetDescription(CharacterUpgradableProperty.Dex);
        }
        public void SetSprDescription()
        {
            SetDescription(CharacterUpgradableProperty.Spi);
        }

        /// <summary>
        /// The key is the prefix plus the enum member name, so Spi reads "Description_Spi". A
        /// missing table sends null text to the view.
        /// </summary>
        private void SetDescription(CharacterUpgradableProperty property)
        {
            StringTable stringTable = Data.Get<StringTable>($"{Description}{property}");
            string description = stringTable?.Text;
            view.UpdateDescription(description);
        }

        public void CalculateStr(bool isAdd) => Calculate(CharacterUpgradableProperty.Str, isAdd);

        public void CalculateVit(bool isAdd) => Calculate(CharacterUpgradableProperty.Vit, isAdd);

        public void CalculateDex(bool isAdd) => Calculate(CharacterUpgradableProperty.Dex, isAdd);

        public void CalculateSpr(bool isAdd) => Calculate(CharacterUpgradableProperty.Spi, isAdd);

        private void Calculate(CharacterUpgradableProperty fourAttributes, bool isAdd)
        {
            this.fourAttributes = fourAttributes;
            this.isAdd = isAdd;
            ExecuteCalculate();
        }

        public void ExecuteCalculate()
        {
            // No step happens while the pool is zero or below, in either direction.
            if (point > 0)
            {
                // Adding moves one point from the pool into the attribute; removing moves it back.
                // Example: point 3, str 5, add gives point 2, str 6.
                int i = isAdd ? 1 : -1;
                point += -i;
                switch (fourAttributes)
                {
                    case CharacterUpgradableProperty.Str:
                        str += i;
                        view.UpdateStr(str.ToString(), point.ToString());
                        break;

                    case CharacterUpgradableProperty.Vit:
                        vit += i;
                        view.UpdateVit(vit.ToString(), point.ToString());
                        break;

                    case CharacterUpgradableProperty.Dex:
                        dex += i;
                        view.UpdateDex(dex.ToString(), point.ToString());
                        break;

                    case CharacterUpgradableProperty.Spi:
                        spr += i;
                        view.UpdateSpr(spr.ToString(), point.ToString());
                        break;
                }
            }
        }
    }
}
