using System.Collections.Generic;
using System.IO;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Platform
{
    /// <summary>
    /// The Steam platform. Save slots are the files of SaveData/ under the persistent data path,
    /// named with a two-digit slot number and the slot kind's extension; slots without a file get
    /// an empty header. Achievements come from Steam's user stats.
    /// </summary>
    public class SteamPlatform : MonoBehaviour, IPlatform
    {
        public const int SlotCount = 20;

        public static string Extension(GameSaveType type) => type == GameSaveType.Manual ? ".save" : ".autosave";

        public List<PathOfWuxiaSaveHeader> ListSaveHeaderFile(GameSaveType type)
        {
            var headers = new List<PathOfWuxiaSaveHeader>();
            for (int i = 0; i < SlotCount; i++)
                headers.Add(new PathOfWuxiaSaveHeader());

            string folder = Path.Combine(Application.persistentDataPath, string.Format(GameConfig.SaveFilePath, string.Empty));
            if (!Directory.Exists(folder))
                return headers;

            foreach (string file in Directory.GetFiles(folder, "*" + Extension(type)))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (name.Length < 2 || !int.TryParse(name.Substring(name.Length - 2), out int slot) || slot >= SlotCount)
                    continue;
                headers[slot] = SaveFile.ReadHeader(File.ReadAllBytes(file)) ?? headers[slot];
            }
            return headers;
        }

        public bool GetAchievement(string id)
        {
            Steamworks.SteamUserStats.GetAchievement(id, out bool achieved);
            return achieved;
        }

        /// <summary>
        /// A name is legal when Steam's text filter leaves it as it is.
        /// </summary>
        public bool CheckWordLegality(string word)
        {
            return Steamworks.SteamUtils.FilterText(out string filtered, word) == 0 && filtered == word;
        }
    }
}
