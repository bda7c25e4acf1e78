using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Platform
{
    /// <summary>
    /// What the game asks of the store platform it runs on: save slots, achievements and name
    /// checks.
    /// </summary>
    public interface IPlatform
    {
        List<PathOfWuxiaSaveHeader> ListSaveHeaderFile(GameSaveType type);

        bool GetAchievement(string id);

        bool CheckWordLegality(string word);
    }
}
