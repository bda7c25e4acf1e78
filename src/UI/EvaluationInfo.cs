using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// What the evaluation form shows: its title, each point with its pass or fail mark, the
    /// rewards, and the level reached.
    /// </summary>
    public class EvaluationInfo
    {
        public string Title;
        public List<(string, Sprite)> EvalustionPoint = new List<(string, Sprite)>();
        public List<(Sprite, string)> EvalustionReward = new List<(Sprite, string)>();
        public Sprite Level;
        public Sprite LevelLightong;
    }
}
