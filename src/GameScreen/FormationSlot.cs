using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen.Formations.Character;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>A seat of the formation, or (not in the formation) the bench's drag slot.</summary>
    public class FormationSlot
    {
        /// <summary>How far in front of the seat (toward the monsters) a monster stands to hit.</summary>
        private const int FrontDistance = 40;

        private readonly bool inFormation;
        private Hero hero;
        private FormationSlot dragOverSlot;
        private readonly HashSet<Monster> attackers = new HashSet<Monster>();
        private readonly Dictionary<MonsterTarget, long> rangedAttackersUntil = new Dictionary<MonsterTarget, long>();

        /// <summary>inFormation false: the slot only carries a hero for a drag and does not seat it.</summary>
        public FormationSlot(Formation formation, bool inFormation)
        {
            Formation = formation;
            this.inFormation = inFormation;
            DragClip = new Drawable();
            OnDragged = Dropped;
            if (inFormation)
            {
                HeroGraphic = new FormationCharacter(this);
            }
        }

        internal Formation Formation { get; private set; }

        public FormationSlotDef SlotDef { get; private set; }
        /// <summary>The seat's id; -1 without a seat definition.</summary>
        public int SlotID { get { return SlotDef == null ? -1 : SlotDef.SlotID; } }
        public bool HasHero { get { return hero != null; } }

        public Hero GetHero()
        {
            return hero;
        }

        public FormationCharacter HeroGraphic { get; private set; }

        /// <summary>Where a monster stands to hit the hero here: just in front of the seat.</summary>
        public int AttackX { get { return (int)SlotPosition.x + FrontDistance; } }
        public int AttackY { get { return (int)SlotPosition.y; } }
        public Vector2 SlotPosition { get { return SlotBasePosition; } }
        public Vector2 SlotBasePosition { get { return SlotDef.Position; } }
        public bool Attackable { get { return ContainsTargetableHero; } }
        public bool ContainsTargetableHero { get { return hero != null && hero.Alive; } }

        public void KillHero()
        {
            if (ContainsTargetableHero)
            {
                hero.Kill();
                Formation.HeroDown();
            }
        }

        /// <summary>The hero takes the blow, made stronger or weaker by the attacker's effects (the flag's meaning is unknown).</summary>
        public void DamageHero(double amount, bool flag, Monster attacker, Hero.HeroDamageType type)
        {
            if (!ContainsTargetableHero)
            {
                return;
            }
            if (hero.TakeDamage(amount * (attacker == null ? 1 : attacker.GetAttackDamageMod())))
            {
                Formation.HeroDown();
            }
        }

        public void AddAttacker(Monster monster)
        {
            attackers.Add(monster);
        }

        public void RemoveAttacker(Monster monster)
        {
            attackers.Remove(monster);
        }

        /// <summary>A monster shooting at this slot counts as attacking it for that many seconds.</summary>
        public void AddRangedAttacker(MonsterTarget monster, double duration)
        {
            rangedAttackersUntil[monster] = Utils.GetTimer() + (long)(duration * 1000);
        }

        public bool IsMonsterAttacking(Monster monster)
        {
            long now = Utils.GetTimer();
            return attackers.Contains(monster)
                || rangedAttackersUntil.Any(pair => pair.Key.TargetMonster == monster && pair.Value > now);
        }
        /// <summary>The hero's figure, lifted while the hero is dragged.</summary>
        public Drawable DragClip { get; private set; }
        public Action<FormationSlot, Vector2, bool> OnDragged;
        /// <summary>Where the seat stands, in screen coordinates.</summary>
        public VectorD GetTargetLocationGlobal()
        {
            return Formation.Campaign.GameController.GameScreen.CharacterLayer.LocalToGlobal(new VectorD(SlotBasePosition.x, SlotBasePosition.y));
        }
        public void InitFormation(FormationSlotDef def)
        {
            SlotDef = def;
        }

        /// <summary>Seats a hero (null empties the slot); a formation slot takes the hero from its previous slot.</summary>
        public void Init(Hero hero)
        {
            if (inFormation && this.hero != null)
            {
                this.hero.Slot = null;
            }
            if (inFormation && hero != null && hero.Slot != null)
            {
                hero.Slot.hero = null;
            }
            this.hero = hero;
            if (inFormation && hero != null)
            {
                hero.Slot = this;
            }
            if (hero != null)
            {
                DragClip.LoadFromGraphicID(hero.HeroGraphic);
            }
            if (HeroGraphic != null)
            {
                ShowFigure();
            }
        }

        /// <summary>The seated hero's figure stands at the seat on the character layer; an empty seat shows none.</summary>
        private void ShowFigure()
        {
            if (hero == null)
            {
                HeroGraphic.RemoveFromParent();
                return;
            }
            HeroGraphic.LoadFromGraphicID(hero.HeroGraphic);
            HeroGraphic.X = SlotBasePosition.x;
            HeroGraphic.Y = SlotBasePosition.y;
            Formation.Campaign.GameController.GameScreen.CharacterLayer.addChild(HeroGraphic);
        }

        public void ConsoleDragInitiated()
        {
            dragOverSlot = null;
        }

        public void ConsoleMoveDrag(FormationSlot overSlot)
        {
            dragOverSlot = overSlot;
        }

        /// <summary>
        /// Drops the dragged hero on the slot it was moved over: a seated hero swaps places with the
        /// hero there; a hero from the bench takes the seat and its hero goes to the bench.
        /// </summary>
        public void ConsoleStopDragging()
        {
            FormationSlot target = dragOverSlot;
            dragOverSlot = null;
            if (hero == null || target == null || target == this)
            {
                return;
            }
            Hero moved = hero;
            Hero displaced = target.hero;
            target.Init(moved);
            if (displaced != null && inFormation)
            {
                Init(displaced);
            }
            Formation.TellSlotChanged(moved);
            if (displaced != null)
            {
                Formation.TellSlotChanged(displaced);
            }
        }

        /// <summary>A hero dropped off the formation goes to the bench.</summary>
        private void Dropped(FormationSlot slot, Vector2 point, bool dropped)
        {
            Hero benched = slot.hero;
            if (dropped)
            {
                // Dropped off the formation: the hero takes no seat when the drag stops.
                slot.dragOverSlot = null;
            }
            if (dropped && benched != null && slot.inFormation)
            {
                slot.Init(null);
                Formation.TellSlotChanged(benched);
            }
        }
    }
}
