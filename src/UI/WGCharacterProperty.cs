/*
 * Shows the character's battle values on the home page; every update shows the widget and
 * overwrites each text field.
 */
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// The character's battle values on the home page: HP and MP as value/max, then the rest.
    /// </summary>
    public class WGCharacterProperty : UIWidget
    {
        [SerializeField] private WGText hp;
        [SerializeField] private WGText mp;
        [SerializeField] private WGText attack;
        [SerializeField] private WGText defense;
        [SerializeField] private WGText hit;
        [SerializeField] private WGText dodge;
        [SerializeField] private WGText parry;
        [SerializeField] private WGText critical;
        [SerializeField] private WGText counterAttack;
        [SerializeField] private WGText move;

        public void UpdateWidget(PropertyInfo info)
        {
            // The widget is shown on every update; this widget has no path that hides it.
            Show();
            // HP and MP read value over max, for example "80/120"; the other values are copied as
            // given.
            hp.Text = $"{info.Hp}/{info.MaxHp}";
            mp.Text = $"{info.Mp}/{info.MaxMp}";
            attack.Text = info.Attack;
            defense.Text = info.Defense;
            hit.Text = info.Hit;
            dodge.Text = info.Dodge;
            parry.Text = info.Parry;
            critical.Text = info.Critical;
            counterAttack.Text = info.CounterAttack;
            move.Text = info.Move;
        }
    }
}
