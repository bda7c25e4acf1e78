using System;
using System.Collections;
using System.Collections.Generic;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.Hexagon;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// A character on the battle grid: its side, cell, battle stats (the character's values plus
    /// those of its buffers), HP and MP, and what it has done this turn.
    /// </summary>
    public class WuxiaUnit : MonoBehaviour
    {
        public string UnitID;
        public Faction faction = Faction.None;

        public CharacterInfoData info { get; private set; }
        public WuxiaBattleManager Manager { get; private set; }

        /// <summary>
        /// This unit's buffers.
        /// </summary>
        public WuxiaBattleBuffer Buffer { get; private set; } = new WuxiaBattleBuffer();

        public WuxiaCell Cell { get; private set; }
        /// <summary>
        /// The cell the unit stood on when its turn began; a move is undone back to it.
        /// </summary>
        public WuxiaCell OriginCell { get; private set; }
        public HexCoord Coord => Cell != null ? Cell.Coord : default(HexCoord);

        public event Action<BattleProperty, int> PropertyChange;
        public event Action<bool> OnBlockAction;

        public string FullName { get; set; } = string.Empty;
        public string NickName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string ProtraitId { get; set; } = string.Empty;
        public Gender Gender { get; set; }
        public AgeGroup AgeGroup { get; set; }

        public string SpecialSkill { get; set; } = string.Empty;
        public string[] EquipSkills { get; private set; } = new string[0];
        public MantraData CurrentMantra { get; set; }

        /// <summary>
        /// The skills this unit knows, by id.
        /// </summary>
        public CharacterSkillData LearnedSkills => info?.Skill;

        /// <summary>
        /// Only the player's own units may change weapon during a battle.
        /// </summary>
        public bool CanEquip => faction == Faction.Player;

        public int AttackCount { get; set; }
        public int DefendCount { get; set; }

        public bool IsMoving { get; private set; }
        public bool IsMoved { get; private set; }
        public bool IsAction { get; set; }
        public bool IsEndUnit { get; private set; }
        public int Number_Of_Movements { get; set; }

        /// <summary>
        /// Cells walked per second.
        /// </summary>
        public float MovementSpeed { get; set; } = 4f;

        private readonly Dictionary<BattleProperty, int> property = new Dictionary<BattleProperty, int>();
        private int hp;
        private int mp;
        private int element;
        private UnitActorController actor;

        public UnitActorController Actor
        {
            get
            {
                if (actor == null) actor = GetComponentInChildren<UnitActorController>();
                return actor;
            }
        }

        /// <summary>
        /// Takes the character's stats; HP and MP start at the character's current values.
        /// </summary>
        public void Initialize(WuxiaBattleManager manager, string unitId, CharacterInfoData data, Faction faction)
        {
            Manager = manager;
            UnitID = unitId;
            info = data;
            this.faction = faction;
            Buffer.Initialized(Game.Resource, manager);
            if (data != null)
            {
                FullName = data.FullName;
                ProtraitId = data.Id;
                element = (int)data.Element;
                foreach (var mantra in data.Mantra.Values)
                    if (mantra.IsWork) CurrentMantra = mantra;
                SetBase(BattleProperty.Max_HP, data.Property[CharacterProperty.Max_HP].Value);
                SetBase(BattleProperty.Max_MP, data.Property[CharacterProperty.Max_MP].Value);
                SetBase(BattleProperty.Attack, data.Property[CharacterProperty.Attack].Value);
                SetBase(BattleProperty.Defense, data.Property[CharacterProperty.Defense].Value);
                SetBase(BattleProperty.Hit, data.Property[CharacterProperty.Hit].Value);
                SetBase(BattleProperty.Dodge, data.Property[CharacterProperty.Dodge].Value);
                SetBase(BattleProperty.Parry, data.Property[CharacterProperty.Parry].Value);
                SetBase(BattleProperty.Critical, data.Property[CharacterProperty.Critical].Value);
                SetBase(BattleProperty.Counter, data.Property[CharacterProperty.Counter].Value);
                SetBase(BattleProperty.Move, data.Property[CharacterProperty.Move].Value);
                hp = Mathf.Clamp(data.Property[CharacterProperty.HP].Value, 0, MaxHP);
                if (hp == 0) hp = MaxHP;
                mp = Mathf.Clamp(data.Property[CharacterProperty.MP].Value, 0, MaxMP);
                var equip = new List<string>();
                if (data.Skill != null)
                {
                    foreach (var id in data.Skill.Keys)
                    {
                        if (equip.Count < 4) equip.Add(id);
                    }
                }
                EquipSkills = equip.ToArray();
            }
            name = unitId;
        }

        private void SetBase(BattleProperty prop, int value) => property[prop] = value;

        public int this[BattleProperty prop]
        {
            get
            {
                switch (prop)
                {
                    case BattleProperty.HP: return hp;
                    case BattleProperty.MP: return mp;
                    case BattleProperty.Element: return element;
                }
                property.TryGetValue(prop, out int value);
                return value + Buffer[prop];
            }
        }

        public int this[NurturanceProperty prop] => Buffer[prop];
        public byte this[BattlePositiveState prop] => Buffer[prop];
        public byte this[BattleNegativeState prop] => Buffer[prop];
        public byte this[BattleLiberatedState prop] => Buffer[prop];
        public byte this[BattleRestrictedState prop] => Buffer[prop];

        public int MaxHP => Mathf.Max(1, this[BattleProperty.Max_HP]);
        public int MaxMP => Mathf.Max(0, this[BattleProperty.Max_MP]);

        public int HP
        {
            get => hp;
            set
            {
                int v = Mathf.Clamp(value, 0, MaxHP);
                if (v == hp) return;
                hp = v;
                PropertyChange?.Invoke(BattleProperty.HP, hp);
            }
        }

        public int MP
        {
            get => mp;
            set
            {
                int v = Mathf.Clamp(value, 0, MaxMP);
                if (v == mp) return;
                mp = v;
                PropertyChange?.Invoke(BattleProperty.MP, mp);
            }
        }

        public int Element
        {
            get => element;
            set
            {
                if (element == value) return;
                element = value;
                PropertyChange?.Invoke(BattleProperty.Element, element);
            }
        }

        public float HPPercent => (float)hp / MaxHP;

        public bool IsDead => hp <= 0;

        /// <summary>
        /// Player and Teamofplayer stand together against Enemy; Single stands against everyone;
        /// None is no one's enemy.
        /// </summary>
        public bool IsEnemy(Faction other) => IsEnemy(faction, other);

        public static bool IsEnemy(Faction a, Faction b)
        {
            if (a == Faction.None || b == Faction.None || a == b) return false;
            bool aPlayerSide = a == Faction.Player || a == Faction.Teamofplayer;
            bool bPlayerSide = b == Faction.Player || b == Faction.Teamofplayer;
            return !(aPlayerSide && bPlayerSide);
        }

        /// <summary>
        /// Takes or heals amount HP and shows the number over the unit.
        /// </summary>
        public void Damage(int amount, MessageType type)
        {
            if (type == MessageType.Heal) HP += amount;
            else if (type != MessageType.Invincibility) HP -= amount;
            Manager?.SendBillborard(new BillborardArg() { Pos = transform.position, Numb = amount, MessageType = type });
        }

        /// <summary>
        /// Plays the death and returns how long it takes.
        /// </summary>
        public float Die()
        {
            if (Actor != null) Actor.Die = true;
            Logger.Log(FullName + " 倒下");
            return 1f;
        }

        public void AddBuffer(string bufferId) => Buffer.AddBuffer(this, bufferId, true);

        public void OnBufferEvent(BufferTiming timing) => Buffer.OnBufferEvent(timing);

        public List<BufferInfo> GetBuffers() => Buffer.GetBuffers();

        /// <summary>
        /// Formula variables of this unit alone, for previews: each stat as "attacker_x" and "x".
        /// </summary>
        public Dictionary<string, int> GetFormulaProperty()
        {
            var dict = new Dictionary<string, int>();
            foreach (BattleProperty p in Enum.GetValues(typeof(BattleProperty)))
            {
                string key = p.ToString().ToLower();
                dict["attacker_" + key] = this[p];
                dict[key] = this[p];
                if (p == BattleProperty.Element) break;
            }
            return dict;
        }

        /// <summary>
        /// Puts the unit on cell (leaving its old one) at the cell's position.
        /// </summary>
        public void SetCell(WuxiaCell cell)
        {
            if (Cell != null && Cell.Unit == this) Cell.Unit = null;
            Cell = cell;
            if (cell != null)
            {
                cell.Unit = this;
                transform.position = cell.transform.position;
            }
        }

        /// <summary>
        /// A new turn of this unit's side: the turn's flags are cleared, buffers count down and
        /// skill cooldowns go down by one.
        /// </summary>
        public void OnTurnStart()
        {
            IsAction = false;
            IsMoved = false;
            IsEndUnit = false;
            OriginCell = Cell;
            CalculationNumber_Of_Movements();
            foreach (var b in new List<BufferInfo>(Buffer.GetBuffers()))
            {
                if (!b.IsBorn) b.IsBorn = true;
                else b.Times--;
            }
            if (LearnedSkills != null)
            {
                foreach (var skill in LearnedSkills.Values)
                {
                    if (skill.CurrentCD > 0) skill.CurrentCD--;
                }
            }
            OnBlockAction?.Invoke(this[BattleRestrictedState.Daze] > 0);
        }

        public void OnUnitEnd()
        {
            IsEndUnit = true;
            IsMoving = false;
        }

        /// <summary>
        /// Clears the battle's buffers and skill cooldowns when the battle is over, and leaves the
        /// character the HP and MP the unit ends with.
        /// </summary>
        public void OnBattleEnd()
        {
            Buffer.RemoveAll();
            if (info != null)
            {
                info.Property[CharacterProperty.HP].Base += hp - info.Property[CharacterProperty.HP].Value;
                info.Property[CharacterProperty.MP].Base += mp - info.Property[CharacterProperty.MP].Value;
            }
            if (LearnedSkills != null)
            {
                foreach (var skill in LearnedSkills.Values) skill.CurrentCD = 0;
            }
        }

        /// <summary>
        /// Moves allowed this turn: the Move stat, none while dazed.
        /// </summary>
        public void CalculationNumber_Of_Movements()
        {
            Number_Of_Movements = this[BattleRestrictedState.Daze] > 0 ? 0 : Mathf.Max(0, this[BattleProperty.Move]);
        }

        /// <summary>
        /// Resting gives back a tenth of the maximum HP and MP.
        /// </summary>
        public void ReCover()
        {
            int hpBack = Mathf.CeilToInt(MaxHP * 0.1f);
            int mpBack = Mathf.CeilToInt(MaxMP * 0.1f);
            if (hpBack > 0 && hp < MaxHP) Damage(hpBack, MessageType.Heal);
            MP += mpBack;
        }

        public void FaceTo(Vector3 position)
        {
            var dir = position - transform.position;
            dir.y = 0;
            if (dir.sqrMagnitude > 0.0001f) transform.forward = dir.normalized;
        }

        /// <summary>
        /// Walks along path (as GetWalkPath gives it: from end back to the start) to end. IsMoving
        /// stays true until the unit stands on end.
        /// </summary>
        public void Move(WuxiaCell end, List<WuxiaCell> path)
        {
            if (end == null) return;
            var steps = new List<WuxiaCell>();
            if (path != null) steps.AddRange(path);
            steps.Reverse();
            if (steps.Count == 0 || steps[steps.Count - 1] != end) steps.Add(end);
            IsMoving = true;
            if (Actor != null) Actor.Move = true;
            StartCoroutine(Walk(steps, end));
        }

        private IEnumerator Walk(List<WuxiaCell> steps, WuxiaCell end)
        {
            float stepTime = 1f / Mathf.Max(0.01f, MovementSpeed);
            foreach (var step in steps)
            {
                if (step == Cell) continue;
                FaceTo(step.transform.position);
                Vector3 from = transform.position;
                float t = 0;
                while (t < stepTime)
                {
                    t += Time.deltaTime;
                    transform.position = Vector3.Lerp(from, step.transform.position, Mathf.Clamp01(t / stepTime));
                    yield return null;
                }
            }
            SetCell(end);
            if (Cell != OriginCell) IsMoved = true;
            Number_Of_Movements = 0;
            IsMoving = false;
            if (Actor != null) Actor.Move = false;
        }

        /// <summary>
        /// Undoes this turn's move.
        /// </summary>
        public void BackToOriginCell()
        {
            if (OriginCell == null) return;
            StopAllCoroutines();
            IsMoving = false;
            SetCell(OriginCell);
            IsMoved = false;
            CalculationNumber_Of_Movements();
        }

        /// <summary>
        /// A forced move by a skill (push, pull, dash): the unit lands on end at once, facing
        /// faceTo.
        /// </summary>
        public void SkillMove(WuxiaCell faceTo, WuxiaCell end, float time)
        {
            if (end != null && (end.Unit == null || end.Unit == this)) SetCell(end);
            if (faceTo != null && faceTo != Cell) FaceTo(faceTo.transform.position);
        }

        /// <summary>
        /// Strikes back at target; the manager runs it once the current action is over.
        /// </summary>
        public void OnCounterAttack(WuxiaUnit target, float rate, CounterEventArgs.CounterType type)
        {
            Manager?.AddCounter(this, target, rate, type);
        }
    }
}
