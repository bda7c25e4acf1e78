using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// One party slot of the adjustment form. Setting Id to a community member fills the slot;
    /// the member's values are read from the game data when asked.
    /// </summary>
    public class AdjustProtraitBtnInfo
    {
        public string Id = string.Empty;
        public bool IsPlayer;
        public bool IsMust;
        public bool IsOpen = true;

        private string InfoId => Id == GameConfig.Player ? Id : Game.Data.Get<Npc>(Id)?.Id;

        private string ExteriorId => Id == GameConfig.Player ? Id : Game.Data.Get<Npc>(Id)?.ExteriorId;

        public CharacterInfoData Character => Id.IsNullOrEmpty() ? null : Game.GameData.Character[InfoId];

        public Sprite Element => Character == null ? null
            : Game.Resource.Load<Sprite>(string.Format(GameConfig.ElementPath, (int)Character.Element));

        public string FullName
        {
            get
            {
                if (Id.IsNullOrEmpty()) return string.Empty;
                CharacterExteriorData exterior = Game.GameData.Exterior[ExteriorId];
                return exterior.SurName + exterior.Name;
            }
        }

        public int FriendRank => Id.IsNullOrEmpty() || Id == GameConfig.Player ? -1 : Game.GameData.Community[Id].Favorability.Level;

        public Sprite Protrait => Id.IsNullOrEmpty() ? null
            : Game.Resource.Load<Sprite>(string.Format(GameConfig.HeadProtraitPath, Game.GameData.Exterior[ExteriorId].Protrait));

        /// <summary>
        /// Empties the slot and opens it again.
        /// </summary>
        public void Reset()
        {
            Id = string.Empty;
            IsPlayer = false;
            IsMust = false;
            IsOpen = true;
        }
    }
}
