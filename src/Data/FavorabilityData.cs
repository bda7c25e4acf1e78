/*
 * Tracks a character's affection rank from 1 to 7 against per-rank experience thresholds. On each
 * rank up it grants a rank-keyed reward and raises the character's properties, and it can also
 * look up a rank's description text. Experience only accumulates in AddExp, and the rank changes
 * only when RankUp is called with enough experience.
 */
using Fenratro.Flow;
using Fenratro.Utility;
using Newtonsoft.Json;
using MessagePack;

namespace Fenratro.Data
{
    public class FavorabilityData : Upgradeable
    {
        /// <summary>
        /// The arguments are four characters of the id and the rank, so the slice "1234" with rank
        /// 3 gives "rankprz1234_3".
        /// </summary>
        const string rank_id = "rankprz{0}_{1}";
        

        [IgnoreMember]
        [JsonIgnore]
        public IDataProvider Data => Game.Data;
        public bool IsLover = false;

        public FavorabilityData()
        {
            MaxLevel = 7;
            Level = 1;
            Exp = 0;
        }
        /// <summary>
        /// Ranks 1 to 6 have thresholds, while 0 and anything above 6, including the maximum 7,
        /// return 0.
        /// </summary>
        public override int GetMaxExpByLevel(int level)
        {
            switch (level)
            {
                case 0: return 0;
                case 1: return 15;
                case 2: return 20;
                case 3: return 30;
                case 4: return 35;
                case 5: return 40;
                case 6: return 50;
                default: return 0;
            }
        }

        public override void AddExp(int count)
        {
            Exp += count;
        }

        public bool CanRankUp()
        {
            return Exp >= MaxExp;
        }
        public bool RankUp(string _id)
        {
            if (Exp < MaxExp) return false;
            if (Exp >= MaxExp)
            {
                // Only the threshold is consumed, so a threshold of 15 with Exp 20 leaves Exp at 5
                // and the rank one higher.
                Exp -= MaxExp;
                Level += 1;
                OnRankUp(_level,_id);
                return true;
            }

            return false;
        }

        public void OnRankUp(int _level,string _id)
        {
            // _id needs at least six characters, because indexes 2 to 5 form the slice.
            string _playerId = _id.Substring(2, 4);
            string _rewardid = string.Format(rank_id, _playerId, _level.ToString());
            RewardAction reward = new RewardAction
            {
                Rewardid = _rewardid
            };
            reward.GetValue();
            Game.GameData.Character[_id].UpgradeProperty(true);
        }

        //取得對應好感度的文字敘述
        public string GetFavorabilityByRank(string _id,int _rank)
        {
            string _favorabilityId = "";
            var SNnumber = _id.Substring(2, 4);
            
            if(IsLover && _rank == 7)
            {
                // A lover at rank 7 reads the "sp" entry instead of the numbered one.
                _favorabilityId = string.Format(rank_id, SNnumber, "sp");
            }
            else
            {
                _favorabilityId = string.Format(rank_id, SNnumber, _rank.ToString());
            }

            if (_favorabilityId.IsNullOrEmpty()) return "";
            var find = Data.Get<Favorability>(_favorabilityId);

            if (find == null) return "";
            else return find.Description;
        }
    }

}
