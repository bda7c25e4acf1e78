/*
 * A condition that compares the player's Emotion value from game data with the configured operator
 * and value through Comparator.Execute. It returns false outside play mode.
 */
using Fenratro.Utility;

namespace Fenratro.Flow
{
    /// <summary>
    /// 檢查玩家情緒值
    /// </summary>
    [MenuOrder(1003)]
    [Description("條件/檢查玩家疲勞值")]
    public class CheckEmotion : Comparator
    {
        public override bool GetValue()
        {
            if (!UnityEngine.Application.isPlaying) return false;

            int emotion = Game.GameData.Emotion;
            return Execute(emotion);
        }

        public override string ToString() => $"檢查玩家疲勞值 (Emotion) 是否 {base.ToString()}";
    }
}
