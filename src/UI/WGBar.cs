/*
 * Shows a battle unit's HP as a slider that tweens to the unit's HP percent whenever HP or max HP
 * changes, with the fill colored by faction. Assigning Unit moves the PropertyChange subscription
 * from the old unit to the new one and refreshes the bar at once.
 */
using DG.Tweening;
using Fenratro.Battle;
using Fenratro.Controller;
using Fenratro.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Fenratro.UI
{
    public class WgBar : UIWidget
    {
        [SerializeField]
        private Slider hp;
        [SerializeField]
        private Image hp_fill;

        private WuxiaUnit unit;
        public WuxiaUnit Unit
        {
            get => unit;
            set
            {
                if (unit != null)
                    unit.PropertyChange -= OnPropertyChange;
                unit = value;
                if (unit != null)
                {
                    unit.PropertyChange += OnPropertyChange;
                    // Forces an initial refresh; the value argument is unused because the handler
                    // reads HPPercent.
                    OnPropertyChange(BattleProperty.HP, 0);
                    switch (unit.faction)
                    {
                        case Fenratro.Data.Faction.Enemy:
                            hp_fill.color = Enemy;
                            break;
                        case Fenratro.Data.Faction.Player:
                        case Fenratro.Data.Faction.Teamofplayer:
                            hp_fill.color = Player;
                            break;
                        case Fenratro.Data.Faction.Single:
                            hp_fill.color = Single;
                            break;
                        // Other factions keep the current fill color.
                        default:
                            break;
                    }
                }
            }
        }
        private DG.Tweening.Tweener hpTween;
        private void OnPropertyChange(BattleProperty prop, int value)
        {
            switch (prop)
            {
                case BattleProperty.HP:
                case BattleProperty.Max_HP:
                    var hpv = unit.HPPercent;
                    // A running tween is killed so rapid changes do not overlap; each new one runs
                    // 0.2 seconds toward the latest percent.
                    hpTween?.Kill();
                    hpTween = hp.DOValue(hpv, 0.2f);
                    break;
            }
        }
        public Color Enemy;
        public Color Player;
        public Color Single;
    }
}
