using System.Linq;
using Fenratro.Data;
using Fenratro.Flow;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the evaluation form. The evaluation of a quest (a commission) shows the
    /// quest's points as the strings "{id}_{n}" (from 1), the level being the number of points
    /// passed; it ends the quest as passed and records its EvaluationLevel (one point or none:
    /// Medium, two: Top, more: Special), whose reward of the quest's EvaluationReward is granted
    /// when shown. The movie set for the evaluation plays once the form has closed.
    /// </summary>
    public class CtrlEvaluation : CtrlFrom
    {
        private const string PassPath = "Image/Evaluation/Pass.png";
        private const string FailPath = "Image/Evaluation/Fail.png";
        private const string LevelPath = "Image/Evaluation/Level_{0}.png";
        private const string LevelLightingPath = "Image/Evaluation/Level_{0}_Lighting.png";
        private const int MaxLines = 10;

        private UIEvaluation view;

        private string movieId;

        public CtrlEvaluation(UIEvaluation view)
        {
            this.view = view;
        }

        public void SetEvaluation(string id, bool[] results)
        {
            int level = results.Count(result => result);
            var info = new EvaluationInfo();
            Quest quest = Data.Get<Quest>(id);
            info.Title = Data.Get<StringTable>(id)?.Text ?? quest?.Name ?? id;
            for (int i = 0; i < MaxLines; i++)
            {
                if (i < results.Length)
                    info.EvalustionPoint.Add((Data.Get<StringTable>($"{id}_{i + 1}")?.Text, Resource.Load<Sprite>(results[i] ? PassPath : FailPath)));
                else
                    info.EvalustionPoint.Add((string.Empty, null));
            }

            if (quest != null)
            {
                var grade = (EvaluationLevel)Mathf.Clamp(level - 1, (int)EvaluationLevel.Medium, (int)EvaluationLevel.Special);
                EvaluationReward questReward = quest.EvaluationReward?[grade];
                if (questReward != null)
                    info.EvalustionReward.Add(GrantReward(questReward));
                GameData.Evaluation.Record(id, grade);
                GameData.Quest.Pass(id);
            }
            while (info.EvalustionReward.Count < MaxLines)
                info.EvalustionReward.Add((null, string.Empty));

            info.Level = Resource.Load<Sprite>(string.Format(LevelPath, level));
            info.LevelLightong = Resource.Load<Sprite>(string.Format(LevelLightingPath, level));
            view.UpdateEvaluation(info);
        }

        /// <summary>
        /// Gives a quest's reward (money, or Count of the props Id) and its line as the commission
        /// board words it.
        /// </summary>
        private (Sprite, string) GrantReward(EvaluationReward reward)
        {
            if (reward.Id == "Money")
            {
                GameData.AddMoney(reward.Count);
                return (null, string.Format("{0}  {1}", Data.Get<StringTable>("NurturanceProperty_Money")?.Text, reward.Count));
            }
            Props props = Data.Get<Props>(reward.Id);
            if (props == null)
                return (null, string.Empty);
            Inventory.Add(reward.Id, reward.Count, true);
            return (Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)props.PropsCategory)), string.Format("{0}  {1}個", props.Name, reward.Count));
        }

        public void SetMovieId(string movieId) => this.movieId = movieId;

        /// <summary>
        /// Plays the movie set for this evaluation, once.
        /// </summary>
        public void PlayMovie()
        {
            if (string.IsNullOrEmpty(movieId)) return;
            var run = new RunCinematicAction();
            run.cinematicId = movieId;
            movieId = null;
            run.GetValue();
        }
    }
}
