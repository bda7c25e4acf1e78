/*
 * Drives a character-creation screen. It builds a fresh player character and appearance in the
 * shared game data, then answers view callbacks for gender, portrait, names, the four stats and
 * starting traits, pushing each change back through UIRegistration update methods. Initialize must
 * run first, since its call to CreateNewPlayer fills player_info_data and player_extreior, which
 * every other method reads. Manual stat changes, DiceValue and trait learning all draw on two
 * shared pools, point and traitPoint. CheckStatusPoint reads both pools to decide between moving
 * on to name input and asking for confirmation.
 */
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;

namespace Fenratro.UI
{
    public class CtrlRegistration : CtrlFrom
    {
        /// <summary>
        /// Screen that receives every display update; set once by the constructor.
        /// </summary>
        private UIRegistration view;

        /// <summary>
        /// The player's character record; CreateNewPlayer replaces it with a fresh instance and
        /// stores that back into GameData.Character.
        /// </summary>
        private CharacterInfoData player_info_data = null;
        /// <summary>
        /// The player's appearance record (gender, portrait key, names). Each gender click replaces
        /// it with a new object, so edits made to the previous instance are dropped.
        /// </summary>
        private CharacterExteriorData player_extreior = null;

        /// <summary>
        /// Format for the large portrait: {0} is the full portrait key and {1} an emotion suffix.
        /// For example, key abc_3 gives Image/HalfProtrait/abc_3_General.png.
        /// </summary>
        private const string HalfProtraitPath = "Image/HalfProtrait/{0}{1}.png";
        /// <summary>
        /// Format for the small head icons, taking the same arguments plus an _s suffix. For
        /// example, abc_1 gives Image/HeadProtrait/abc_1_General_s.png.
        /// </summary>
        private const string HeadProtraitPath = "Image/HeadProtrait/{0}{1}_s.png";

        /// <summary>
        /// Stat chosen by the last Calculate call; ExecuteCalculate applies to this stat, and it
        /// stays Str until some Calculate runs.
        /// </summary>
        private CharacterUpgradableProperty fourAttributes = CharacterUpgradableProperty.Str;
        /// <summary>
        /// Inclusive bounds that manual edits keep each of the four stats within; DiceValue also
        /// resets every stat to the minimum before rolling.
        /// </summary>
        private int FourAttributesMax = 50;
        private int FourAttributesMin = 10;
        private int PointMax = 50;
        /// <summary>
        /// Unspent stat points. Set to 50 at creation, lowered by each stat increase, raised by
        /// each decrease and zeroed by DiceValue.
        /// </summary>
        private int point;

        /// <summary>
        /// Base trait points, granted before any achievement bonus.
        /// </summary>
        private int traitPointMax = 1;
        internal int traitPoint;
        private int traitMaxCount = 2;
        /// <summary>
        /// Direction of the last Calculate call, read by ExecuteCalculate.
        /// </summary>
        private bool isAdd = true;
        /// <summary>
        /// Traits offered on this screen: each initial trait plus any unlocked by achievements.
        /// Indices into the unlearned list follow this list's order.
        /// </summary>
        private List<Trait> TraitList;
        /// <summary>
        /// String table ids for the leftover-points warning: both kinds left, stat points only, and
        /// trait points only.
        /// </summary>
        private const string bothPointId= "SecondaryInterface2601";
        private const string basicPointId= "SecondaryInterface2602";
        private const string traitPointId= "SecondaryInterface2603";

        /// <summary>
        /// String table ids for each stat's description text, picked by set_description.
        /// </summary>
        private const string strInfoId= "SecondaryInterface2618";
        private const string vitInfoId= "SecondaryInterface2619";
        private const string dexInfoId= "SecondaryInterface2620";
        private const string spiInfoId= "SecondaryInterface2621";
        /// <summary>
        /// String table id for the text placed before a stat description; the two are joined with a
        /// slash.
        /// </summary>
        private const string effectId="SecondaryInterface2625";

        public CtrlRegistration(UIRegistration view)
        {
            this.view = view;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // Must come first, because it creates the character and appearance objects that
            // everything below reads.
            CreateNewPlayer();
            RegistrationInfo registrationInfo = new RegistrationInfo  //传值给UI界面
            {
                Gender = player_extreior.Gender,
                Protrait = player_extreior.Protrait,
                SurName = player_extreior.SurName,
                Name = player_extreior.Name,
                FourAttributes = new FourAttributesInfo(),
                traitInfo = new TraitUIInfo(),
            };

            // EmotionType.General.ToString("g") yields the enum member's name, so the suffix is
            // always _General.
            string resPath = string.Format(HalfProtraitPath, player_extreior.Protrait, "_" + EmotionType.General.ToString("g"));
            registrationInfo.HalfProtrait = Resource.Load<UnityEngine.Sprite>(resPath);
            registrationInfo.HeadSprites = new UnityEngine.Sprite[6];
            for (int i = 0; i < registrationInfo.HeadSprites.Length; i++)
            {
                // Only the part before the first underscore is kept, so the six icons are that
                // prefix with _1 to _6, whichever variant is currently selected.
                string[] protraitSplit = player_extreior.Protrait.Split('_');
                string headProtrait = protraitSplit[0] + "_" + (i + 1);
                resPath = string.Format(HeadProtraitPath, headProtrait, "_" + EmotionType.General.ToString("g"));
                UnityEngine.Sprite unityEngine_Sprite = Resource.Load<UnityEngine.Sprite>(resPath);
                registrationInfo.HeadSprites[i] = unityEngine_Sprite;
            }
            // The four values are sent as strings; the Spi stat goes into the field named Spr.
            registrationInfo.FourAttributes.Str = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Str).ToString();
            registrationInfo.FourAttributes.Vit = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Vit).ToString();
            registrationInfo.FourAttributes.Dex = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Dex).ToString();
            registrationInfo.FourAttributes.Spr = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Spi).ToString();
            registrationInfo.FourAttributes.Point = point.ToString();

            // Data.Get<Trait>() is enumerated as key/value pairs, and only the values flagged
            // IsInitial are kept.
            TraitList = Data.Get<Trait>()
                .Where(x => x.Value.IsInitial).Select(x => x.Value).ToList();

            // Each of these unlocked achievements adds one trait to the pool; the first one also
            // grants an extra trait point in CreateNewPlayer.
            if (Game.Platform.GetAchievement("ac9000101_07"))
            {
                var trait = Data.Get<Trait>("begin_trait12_tianfuyibin");
                TraitList.Add(trait);
            }
            if (Game.Platform.GetAchievement("ac9000104_00"))
            {
                var trait = Data.Get<Trait>("begin_trait11_juantuzhonglai");
                TraitList.Add(trait);
            }

            // Splits the pool into the traits the new character already has and the rest. The
            // trait callbacks later rebuild these lists the same way, so the view's indices keep
            // pointing at the same entries.
            List<string> learnedList = player_info_data.Trait.Values.Select(x => x.Id).ToList();
            List<string> unselectList = TraitList
                .Where(x => !learnedList.Contains(x.Id)).Select(x => x.Id).ToList();

            registrationInfo.traitInfo.Unselect = unselectList;
            registrationInfo.traitInfo.Selected = learnedList;
            registrationInfo.traitInfo.Point = traitPoint;
            view.UpdateView(registrationInfo);
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        private void CreateNewPlayer()
        {
            // These reads are overwritten below with fresh objects, so whatever was stored before
            // is replaced.
            player_info_data = GameData.Character[GameConfig.Player];
            player_extreior = GameData.Exterior[GameConfig.Player];
            // Starting stat pool, the same value as PointMax.
            point = 50;
            int achievementValue = Game.Platform.GetAchievement("ac9000101_07") ? 1 : 0;
            traitPoint = traitPointMax + achievementValue; //特性点 = 自定义特性点 +　天赋异禀成就特性点数量
            // The new character is built from the CharacterInfo record in0101, then injected and
            // stored as the player before an appearance is chosen.
            CharacterInfo player = Data.Get<CharacterInfo>("in0101");
            player_info_data = new CharacterInfoData(player, GameConfig.Player);
            Game.Kernel.Inject(player_info_data);
            GameData.Character[GameConfig.Player] = player_info_data;

            player_info_data.OnRoundChange(GameData.Round.CurrentRound, false);
            // Range(0, 100) returns 0 to 99, so the in0115 appearance is picked 1 time in 100 and
            // in0101 otherwise.
            int count = UnityEngine.Random.Range(0, 100);
            if (count == 0)
            {
                CharacterExterior boy = Data.Get<CharacterExterior>("in0115");
                player_extreior = new CharacterExteriorData(boy);
                GameData.Exterior[GameConfig.Player] = player_extreior;
            }
            else
            {
                CharacterExterior girl = Data.Get<CharacterExterior>("in0101");
                player_extreior = new CharacterExteriorData(girl);
                GameData.Exterior[GameConfig.Player] = player_extreior;
            }
        }

        /// <summary>
        /// 设置姓氏
        /// </summary>
        /// <param name="value"></param>
        public void SetLastName(string value)
        {
            // Edits the current appearance object only. A later gender click swaps in a new
            // object, so names set earlier do not carry over.
            player_extreior.SurName = value;
        }

        /// <summary>
        /// 设置名字
        /// </summary>
        /// <param name="value"></param>
        public void SetFitstName(string value)
        {
            player_extreior.Name = value;
        }
        /// <summary>
        /// Digits of each head icon clicked, appended by OnHeadClick and cleared on every gender
        /// click.
        /// </summary>
        private string password = "";
        /// <summary>
        /// 性别点击
        /// </summary>
        public void OnGenderClick(string _name)
        {
            // The widget name's second underscore segment is compared against Gender.Male's name.
            // Contains is case-sensitive, so a segment such as Female does not match Male.
            string[] nameSplit = _name.Split('_');
            string gender = nameSplit[1];

            password = "";
            // A segment containing Male selects the in0101 appearance and anything else selects
            // in0115. The new object replaces the old one both in the field and in
            // GameData.Exterior.
            if (gender.Contains(Gender.Male.ToString()))
            {
                CharacterExterior girl = Data.Get<CharacterExterior>("in0101");
                player_extreior = new CharacterExteriorData(girl);
                GameData.Exterior[GameConfig.Player] = player_extreior;
            }
            else
            {
                CharacterExterior boy = Data.Get<CharacterExterior>("in0115");
                player_extreior = new CharacterExteriorData(boy);
                GameData.Exterior[GameConfig.Player] = player_extreior;
            }
            // Refreshes the names, the large portrait and all six head icons from the newly chosen
            // appearance.
            view.UpdateName(player_extreior.SurName, player_extreior.Name);

            string resPath = string.Format(HalfProtraitPath, player_extreior.Protrait, "_" + EmotionType.General.ToString("g"));
            UnityEngine.Sprite half = Resource.Load<UnityEngine.Sprite>(resPath);
            view.UpdateBigHead(half);

            view.ResetCurrentHead();
            for (int i = 0; i < 6; i++)
            {
                string[] protraitSplit = player_extreior.Protrait.Split('_');
                string headProtrait = protraitSplit[0] + "_" + (i + 1);
                resPath = string.Format(HeadProtraitPath, headProtrait, "_" + EmotionType.General.ToString("g"));
                UnityEngine.Sprite head = Resource.Load<UnityEngine.Sprite>(resPath);
                view.UpdateHead(i, head);
            }
        }

        /// <summary>
        /// 头像立绘点击
        /// </summary>
        /// <param name="name"></param>
        public void OnHeadClick(string name)
        {
            // The clicked widget name's second segment becomes the variant number. For example,
            // widget head_4 with portrait key abc_1 sets the key to abc_4 and appends 4 to
            // password.
            string[] protraitSplit = name.Split('_');
            string number = protraitSplit[1];

            string[] protraitList = player_extreior.Protrait.Split('_');
            string protrait = protraitList[0];
            player_extreior.Protrait = protrait + "_" + number;
            password += number;
            string resPath = string.Format(HalfProtraitPath, player_extreior.Protrait, "_" + EmotionType.General.ToString("g"));
            UnityEngine.Sprite half = Resource.Load<UnityEngine.Sprite>(resPath);
            view.UpdateBigHead(half);
        }

        /// <summary>
        /// Returns a random int below the argument, capped at 40. An argument of 41 or more gives 0
        /// to 40; an argument of 10 gives 0 to 9.
        /// </summary>
        private int random(int _point)
        {
            if (_point > 40)
            {
                return UnityEngine.Random.Range(0, 41);
            }
            else
            {
                return UnityEngine.Random.Range(0, _point);
            }
        }

        /// <summary>
        /// Rerolls the four stats: each is reset to 10, then 50 single increments are handed out at
        /// random. The total is therefore always 90, and every free stat point is used up.
        /// </summary>
        public void DiceValue()
        {
            player_info_data.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Str, FourAttributesMin);
            player_info_data.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Vit, FourAttributesMin);
            player_info_data.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Dex, FourAttributesMin);
            player_info_data.SetUpgradeablePropertyLevel(CharacterUpgradableProperty.Spi, FourAttributesMin);
            List<UpgradeableProperty> list = new List<UpgradeableProperty>();
            list.Add(player_info_data.UpgradeableProperty[CharacterUpgradableProperty.Str]);
            list.Add(player_info_data.UpgradeableProperty[CharacterUpgradableProperty.Vit]);
            list.Add(player_info_data.UpgradeableProperty[CharacterUpgradableProperty.Dex]);
            list.Add(player_info_data.UpgradeableProperty[CharacterUpgradableProperty.Spi]);
            int count = 50;
            for (int i = 0; i < count; i++)
            {
                // Range with ints excludes the upper bound, so any index of the shrinking list can
                // be picked.
                int index = UnityEngine.Random.Range(0, list.Count);
                list[index].Level++;
                // A stat that reaches 50 leaves the draw, so it cannot exceed the maximum.
                // Starting at 10, a stat needs 40 increments to get there, so at most one stat is
                // dropped and the list never empties.
                if (list[index].Level >= 50)
                {
                    list.Remove(list[index]);
                }
            }
            // All 50 points went into the stats, so none remain for manual editing until a stat is
            // lowered.
            point = 0;

            FourAttributesInfo info = new FourAttributesInfo();
            info.Str = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Str).ToString();
            info.Vit = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Vit).ToString();
            info.Dex = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Dex).ToString();
            info.Spr = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Spi).ToString();
            info.Point = point.ToString();
            player_info_data.UpgradeProperty(true);
            view.UpdateFourAttributes(info);
        }

        /// <summary>
        /// 特性选择
        /// </summary>
        /// <param name="type"></param>
        /// <param name="index"></param>
        public void OnTraitSelect(UIRegistration.TraitType type, int index, UnityEngine.Vector2 pos)
        {
            // The lists are rebuilt rather than cached, so index matches what the view was last
            // sent as long as the traits have not changed since.
            List<string> learnedList = player_info_data.Trait.Values.Select(x => x.Id).ToList();
            List<string> unselectList = TraitList
                .Where(x => !learnedList.Contains(x.Id)).Select(x => x.Id).ToList();
            TraitData trait;
            switch (type)
            {
                // For CanLearn the index counts into the unlearned list, and for HasLearned into
                // the learned list; other types show nothing.
                case UIRegistration.TraitType.CanLearn:
                    trait = new TraitData(unselectList[index]);
                    view.ShowTraitTip(trait, pos);
                    break;

                case UIRegistration.TraitType.HasLearned:
                    trait = new TraitData(learnedList[index]);
                    view.ShowTraitTip(trait, pos);
                    break;
            }
        }

        /// <summary>
        /// 特性点击
        /// </summary>
        /// <param name="type"></param>
        /// <param name="index"></param>
        public void OnTraitClick(UIRegistration.TraitType type, int index)
        {
            List<string> learnedList = player_info_data.Trait.Values.Select(x => x.Id).ToList();
            List<string> unselectList = TraitList
                .Where(x => !learnedList.Contains(x.Id)).Select(x => x.Id).ToList();
            switch (type)
            {
                case UIRegistration.TraitType.CanLearn:
                    // Learning stops once the character holds two traits, or when the trait's
                    // Point cost exceeds the remaining trait points. Both cases return without
                    // refreshing the view.
                    if (player_info_data.Trait.Count == 2)
                    {
                        return;
                    }
                    if (traitPoint < Data.Get<Trait>(unselectList[index]).Point)  //判定是否拥有足够特性点
                    {
                        return;
                    }
                    // Example: with traitPoint 2 and a trait costing 1, one point is left after
                    // learning.
                    player_info_data.LearnTrait(unselectList[index]);
                    traitPoint -= Data.Get<Trait>(unselectList[index]).Point;
                    break;

                case UIRegistration.TraitType.HasLearned:
                    // Removing a learned trait refunds its full cost, with no cap on the resulting
                    // point total.
                    player_info_data.AbolishTrait(learnedList[index]);
                    traitPoint += Data.Get<Trait>(learnedList[index]).Point;
                    break;
            }
            // Rebuilds both lists after the change, so the view and later index callbacks agree.
            learnedList = player_info_data.Trait.Values.Select(x => x.Id).ToList();
            unselectList = TraitList
                .Where(x => !learnedList.Contains(x.Id)).Select(x => x.Id).ToList();
            TraitUIInfo info = new TraitUIInfo();
            info.Unselect = unselectList;
            info.Selected = learnedList;
            info.Point = traitPoint;
            view.UpdateTrait(info);
        }

        /// <summary>
        /// 是否使用余留属性点检测
        /// </summary>
        public void CheckStatusPoint()
        {
            string description = "";
            if (point == 0 && traitPoint == 0)  //是否使用余留属性点检测
            {
                view.EnterInput_Name();
            }
            else
            {
                // The message names whichever pools still hold points; the confirm window opens
                // with false as its second argument. For example, point 3 and traitPoint 0 format
                // the stat-only text with 3.
                if (point != 0 && traitPoint != 0)
                {
                    description = string.Format(Data.Get<StringTable>(bothPointId)?.Text, point, traitPoint);
                }
                else if (point != 0)
                {
                    description = string.Format(Data.Get<StringTable>(basicPointId)?.Text, point);
                }
                else
                {
                    description = string.Format(Data.Get<StringTable>(traitPointId)?.Text, traitPoint);
                }
                view.OpenConfirmWindow(description, false);
            }
        }
        /// <summary>
        /// Each stat button calls Calculate with a fixed stat, which records the stat and direction
        /// and then applies a one-point change.
        /// </summary>
        public void CalculateStr(bool isAdd) => Calculate(CharacterUpgradableProperty.Str, isAdd);
        public void CalculateVit(bool isAdd) => Calculate(CharacterUpgradableProperty.Vit, isAdd);
        public void CalculateDex(bool isAdd) => Calculate(CharacterUpgradableProperty.Dex, isAdd);
        public void CalculateSpi(bool isAdd) => Calculate(CharacterUpgradableProperty.Spi, isAdd);
        private void Calculate(CharacterUpgradableProperty fourAttributes, bool isAdd)
        {
            this.fourAttributes = fourAttributes;
            this.isAdd = isAdd;
            ExecuteCalculate(1);
        }
        /// <summary>
        /// Applies value points to the stat and direction recorded by the last Calculate call:
        /// adding spends points from the pool, subtracting refunds them.
        /// </summary>
        public void ExecuteCalculate(int value)
        {
            if (isAdd)
                set_character_upgradable_property(fourAttributes, value);
            else
                set_character_upgradable_property(fourAttributes, -value);
        }
        private void set_character_upgradable_property(CharacterUpgradableProperty property, int value)
        {
            // Spending lowers the pool. A refund (negative value) always passes this check.
            int temPoint = point - value;
            if (temPoint < 0)   //判定是否拥有足够属性点
                return;
            int level = player_info_data.GetUpgradeablePropertyLevel(property);
            // Lerp with t of 1 returns its second argument, so level becomes level + value.
            level = (int)UnityEngine.Mathf.Lerp(level, level + value, 1f);
            // An out-of-range result returns before anything changes. For example, Str at 10
            // lowered by 1 gives 9 and is refused, while Str at 10 raised with 50 points becomes
            // 11 and leaves 49.
            if (level > FourAttributesMax) //判定是否超出最大属性点
                return;
            if (level < FourAttributesMin) //判定是否低于最小属性点
                return;
            // Level and pool are updated together, so each accepted step moves exactly value
            // points between them.
            player_info_data.SetUpgradeablePropertyLevel(property, level);
            point = temPoint;
            FourAttributesInfo info = new FourAttributesInfo();
            info.Str = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Str).ToString();
            info.Vit = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Vit).ToString();
            info.Dex = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Dex).ToString();
            info.Spr = player_info_data.GetUpgradeableProperty(CharacterUpgradableProperty.Spi).ToString();
            info.Point = point.ToString();
            player_info_data.UpgradeProperty(true);
            view.UpdateFourAttributes(info);
        }

        public void SetStrDescription() => set_description(CharacterUpgradableProperty.Str);
        public void SetVitDescription()  => set_description(CharacterUpgradableProperty.Vit);
        public void SetDexDescription()  => set_description(CharacterUpgradableProperty.Dex);
        public void SetSpiDescription()  => set_description(CharacterUpgradableProperty.Spi);

        /// <summary>
        /// Looks up the chosen stat's string table text and shows it after the shared effect text;
        /// an unlisted stat falls back to the Str text.
        /// </summary>
        private void set_description(CharacterUpgradableProperty property)
        {
            string description = "";
            switch (property)
            {
                case CharacterUpgradableProperty.Str:
                    description = strInfoId;
                    break;
                case CharacterUpgradableProperty.Vit:
                    description = vitInfoId;
                    break;
                case CharacterUpgradableProperty.Dex:
                    description = dexInfoId;
                    break;
                case CharacterUpgradableProperty.Spi:
                    description = spiInfoId;
                    break;
                default:
                    description = strInfoId;
                    break;
            }
            string effect = Data.Get<StringTable>(effectId)?.Text;
            string description_string = Data.Get<StringTable>(description)?.Text;
            // A missing table entry gives null, which concatenates as empty text on its side of
            // the slash.
            string widget_description = effect + "/" + description_string;
            view.UpdateDescription(widget_description);
        }
    }
}
