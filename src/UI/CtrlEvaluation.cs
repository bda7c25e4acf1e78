using System.Linq;
using Fenratro.Data;
using Fenratro.Flow;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the evaluation form. An evaluation id names its title in the string table,
    /// its points as "{id}_{n}" (from 1) and the reward of each level as the Reward "{id}_{level}",
    /// the level being the number of points passed. The reward is granted when shown; the movie
    /// set for the evaluation plays once the form has closed.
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
            info.Title = Data.Get<StringTable>(id)?.Text ?? id;
            for (int i = 0; i < MaxLines; i++)
            {
                if (i < results.Length)
                    info.EvalustionPoint.Add((Data.Get<StringTable>($"{id}_{i + 1}")?.Text, Resource.Load<Sprite>(results[i] ? PassPath : FailPath)));
                else
                    info.EvalustionPoint.Add((string.Empty, null));
            }

            Reward reward = Data.Get<Reward>($"{id}_{level}");
            if (reward != null)
            {
                reward.GetValue();
                info.EvalustionReward.Add((null, reward.Description));
            }
            while (info.EvalustionReward.Count < MaxLines)
                info.EvalustionReward.Add((null, string.Empty));

            info.Level = Resource.Load<Sprite>(string.Format(LevelPath, level));
            info.LevelLightong = Resource.Load<Sprite>(string.Format(LevelLightingPath, level));
            view.UpdateEvaluation(info);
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
