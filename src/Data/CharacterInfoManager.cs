/*
 * Holds per-id character info, created lazily from CharacterInfo definitions and kept in step with
 * the round counter. Lookup failures are logged rather than thrown. Initialize restores each
 * stored entry's Id and effects and syncs it to the current round. It then subscribes to round
 * changes so every stored entry updates on each later change.
 */
using System;
using System.ComponentModel;
using Fenratro.Manager;
using Fenratro.Utility;
using MessagePack;

namespace Fenratro.Data
{
    [MessagePackFormatter(typeof(Data.Converter.InheritableDictionaryFormatter<string, CharacterInfoData, CharacterInfoManager>))]
    public class CharacterInfoManager : InheritableDictionary<string, CharacterInfoData>
    {
        [IgnoreMember]
        public IDataProvider Data => Game.Data;
        [IgnoreMember]
        public GameData GameData => Game.GameData;
        public override CharacterInfoData this[string id]
        {
            get
            {
                if (!ContainsKey(id))
                {
                    CharacterInfo ci = Data.Get<CharacterInfo>(id);
                    if (ci == null)
                    {
                        Logger.Log($"請檢查{nameof(CharacterInfo)}.txt 是否有該ID : {id}", Logger.LogLevel.ERROR);
                        // A missing definition yields a fresh, unstored object. Edits to it are
                        // not kept, and the next read of this id logs again.
                        return new CharacterInfoData();
                    }
                    try
                    {
                        CharacterInfoData cid = new CharacterInfoData(ci);
                        // New entries are synced to the current round with false before being
                        // stored. They do not get the Attach calls that Initialize makes.
                        cid.OnRoundChange(GameData.Round.CurrentRound, false);
                        Add(id, cid);
                    }
                    catch (Exception e)
                    {
                        Logger.Log($"找不到或讀取錯誤，{nameof(CharacterInfo)} ID = {id} , 其他資訊: {e}", Logger.LogLevel.ERROR);
                    }
                }
                return base[id];
            }
            set
            {
                if (ContainsKey(id) && base[id] != null)
                {
                    Remove(id);
                }
                if (value != null)
                {
                    Add(id, value);
                }
            }
        }

        public void Initialize()
        {
            foreach (var pair in this)
            {
                pair.Value.Id = pair.Key;
                pair.Value.AttachEquipEffect();
                pair.Value.AttachMantraEffect();
                pair.Value.AttachTraitEffect();
                pair.Value.OnRoundChange(GameData.Round.CurrentRound, true);
            }
            // Each call to Initialize adds another handler, so calling it twice updates every
            // entry twice per change.
            GameData.Round.PropertyChanged += OnRoundChange;
        }

        private void OnRoundChange(object sender, PropertyChangedEventArgs e)
        {
            // Runs for any property change on the round object, not only CurrentRound. It passes
            // the sender's current round with false.
            var roundManager = sender as RoundManager;
            foreach (var pair in this)
            {
                pair.Value.OnRoundChange(roundManager.CurrentRound, false);
            }
        }
    }
}
