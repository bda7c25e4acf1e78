/*
 * Actor controller for combat units that loads the Unit animator controller and exposes combat
 * parameters as properties. Some are bools that stay set and some are triggers that fire on any
 * assignment. Its own Params and State hide the base ones inside this class, so its state names
 * map to slots such as "idle", "hurt" or "buffer". Two OverrideDefault variants build clip names
 * from gender or sex, a weapon code and a state, load each clip and hand the ones found to
 * Override.
 */
using Fenratro.Data;
using Fenratro.Utility;
using System;
using UnityEngine;

namespace Fenratro.Actor
{
    public class UnitActorController : ActorController
    {
        /// <summary>
        /// Hides ActorController.Params here; the base names need the ActorController.Params prefix
        /// inside this class.
        /// </summary>
        public static class Params
        {
            public static readonly int Move = Animator.StringToHash("Move");
            public static readonly int Hurt = Animator.StringToHash("Hurt");
            public static readonly int BigHurt = Animator.StringToHash("BigHurt");
            public static readonly int Daze = Animator.StringToHash("Daze");
            public static readonly int Dodge = Animator.StringToHash("Dodge");
            public static readonly int Die = Animator.StringToHash("Die");
            public static readonly int Block = Animator.StringToHash("Block");
            public static readonly int Buffer = Animator.StringToHash("Buffer");
            public static readonly int Guarded = Animator.StringToHash("Guarded");
            public static readonly int Fallback = Animator.StringToHash("Fallback");
        }

        /// <summary>
        /// Lowercased names are override slot names; PlayCustom in the base class still uses the
        /// base State for the "custom" slot.
        /// </summary>
        public enum State
        {
            Idle,
            Move,
            Hurt,
            BigHurt,
            Daze,
            Dodge,
            Die,
            Block,
            Buffer
        }

        /// <summary>
        /// 進場起始動畫
        /// </summary>
        protected override void Awake()
        {
            Animator.applyRootMotion = false;
            Animator.runtimeAnimatorController = Game.Resource.Load<RuntimeAnimatorController>("Characters/Animator/Unit.controller");
            animator.Rebind();
            // Same order as the player controller: the Unit controller is assigned and rebound
            // first, so base.Awake wraps it.
            base.Awake();
        }

        public bool Move
        {
            get => Animator.GetBool(Params.Move);
            set => Animator.SetBool(Params.Move, value);
        }

        public bool Guarded
        {
            get => Animator.GetBool(Params.Guarded);
            set => Animator.SetBool(Params.Guarded, value);
        }

        public bool Fallback
        {
            get => Animator.GetBool(Params.Fallback);
            set => Animator.SetBool(Params.Fallback, value);
        }

        /// <summary>
        /// Trigger properties: any value fires the trigger and the value is ignored.
        /// </summary>
        public bool Hurt
        {
            set => Animator.SetTrigger(Params.Hurt);
        }

        public bool BigHurt
        {
            set => Animator.SetTrigger(Params.BigHurt);
        }

        public bool Block
        {
            set => Animator.SetTrigger(Params.Block);
        }

        public bool Daze
        {
            get => Animator.GetBool(Params.Daze);
            set => Animator.SetBool(Params.Daze, value);
        }

        public bool Dodge
        {
            set => Animator.SetTrigger(Params.Dodge);
        }

        public bool Die
        {
            get => Animator.GetBool(Params.Die);
            set => Animator.SetBool(Params.Die, value);
        }

        public bool Buffer
        {
            set => Animator.SetTrigger(Params.Buffer);
        }

        /// <summary>
        /// Maps a state to its slot, for example State.BigHurt to "bighurt".
        /// </summary>
        public AnimationClip this[State index]
        {
            get => this[index.ToString().ToLower()];
            set => this[index.ToString().ToLower()] = value;
        }

        /// <summary>
        /// 若exterior沒有defaultAnim, 就使用挺基本的
        /// </summary>
        public void OverrideDefault(string sex, string weapon)
        {
            string weaponCode = GetWeaponCode(weapon);
            // Without a sex, the object name minus its clone suffix is used, so "m(Clone)Attacker"
            // becomes "m".
            if (sex.IsNullOrEmpty())
            {
                sex = gameObject.name.Replace("(Clone)Attacker", "");
                sex = sex.Replace("(Clone)Defender", "");
            }
            foreach (State state in Enum.GetValues(typeof(State)))
            {
                string stateName = state.ToString().ToLower();
                // With sex "m" and weapon "Long", the Hurt slot gets "m_both_hurt00".
                string clipName = string.Format("{0}_{1}_{2}00", sex, weaponCode, stateName);

                var clip = Game.Resource.Load<AnimationClip>(string.Format("Character/All_action/Animation/{0}.anim", clipName));
                // Each found clip is applied by a separate Override call, and each call first
                // restores the remembered original pairs.
                if (clip != null)
                    Override((stateName, clip));
            }
        }

        private string GetWeaponCode(string eq)
        {
            string weaponCode = "empty";
            // Unknown values, null included, fall back to "empty".
            switch (eq) //武器對應動作
            {
                case "Fist":        //空手
                case "Leg":         //腿
                case "107":         //暗器
                    weaponCode = "empty";
                    break;
                case "Sword":       //單手'
                case "Blade":       //單手'
                case "Short":       //單手
                case "Special":     //特殊武器
                    weaponCode = "single";
                    break;
                case "Long":        //雙手
                    weaponCode = "both";
                    break;
                case "DualWielding":        //雙持
                    weaponCode = "each";
                    break;
            }
            return weaponCode;
        }

        /// <summary>
        /// The default "101" is not among GetWeaponCode's cases, so it yields "empty".
        /// </summary>
        public override void OverrideDefault(CharacterExteriorData exterior, string weapon = "101")
        {
            var animClips = new System.Collections.Generic.List<(string, AnimationClip)>();

            string gender = exterior.Gender.ToString().ToLower().Substring(0, 1);
            string index = exterior.Id;

            string weaponCode = GetWeaponCode(weapon);
            foreach (State state in Enum.GetValues(typeof(State)))
            {
                string stateName = state.ToString().ToLower();
                int suffix = 0;
                string clipName = string.Empty;

                if (state == State.Idle)
                {
                    // Integer Range excludes the upper bound, so the suffix is 0, 1 or 2, and the
                    // format pads it to "00" through "02", as in "f_single_idle01".
                    suffix = UnityEngine.Random.Range(0, 3);
                    clipName = string.Format("{0}_{1}_{2}{3:00}", gender, weaponCode, stateName, suffix);
                }
                else if (state == State.Buffer)
                {
                    // Buffer always uses this one clip, whatever the gender or weapon.
                    clipName = "m_empty_cast00";
                }
                else
                {
                    clipName = string.Format("{0}_{1}_{2}{3:00}", gender, weaponCode, stateName, suffix);
                }
                if (clipName.IsNullOrEmpty())
                    continue;
                var clip = Game.Resource.Load<AnimationClip>(string.Format("Character/All_action/Animation/{0}.anim", clipName));
                if (clip != null)
                    animClips.Add((stateName, clip));
            }

            // Mapping clips come after the defaults in the list, so they replace them for matching
            // slots.
            if (!exterior.AnimMapId.IsNullOrEmpty())
            {
                var mapping = Game.Data.Get<AnimationMapping>(exterior.AnimMapId);
                if (mapping != null)
                    OverrideAnimation(mapping, animClips);
            }

            Override(animClips.ToArray());
        }
    }
}
