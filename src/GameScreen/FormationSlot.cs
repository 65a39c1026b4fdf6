using System;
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
        private readonly bool inFormation;
        private Hero hero;
        private FormationSlot dragOverSlot;

        /// <summary>inFormation false: the slot only carries a hero for a drag and does not seat it.</summary>
        public FormationSlot(Formation formation, bool inFormation)
        {
            Formation = formation;
            this.inFormation = inFormation;
            DragClip = new Drawable();
            OnDragged = Dropped;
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
        public int AttackX { get { throw new NotImplementedException(); } }
        public int AttackY { get { throw new NotImplementedException(); } }
        public Vector2 SlotPosition { get { throw new NotImplementedException(); } }
        public Vector2 SlotBasePosition { get { return SlotDef.Position; } }
        public bool Attackable { get { throw new NotImplementedException(); } }
        public bool ContainsTargetableHero { get { throw new NotImplementedException(); } }
        public void KillHero() { throw new NotImplementedException(); }
        public void DamageHero(double amount, bool flag, Monster attacker, Hero.HeroDamageType type) { throw new NotImplementedException(); }
        public void AddAttacker(Monster monster) { throw new NotImplementedException(); }
        public void RemoveAttacker(Monster monster) { throw new NotImplementedException(); }
        public void AddRangedAttacker(MonsterTarget monster, double duration) { throw new NotImplementedException(); }
        public bool IsMonsterAttacking(Monster monster) { throw new NotImplementedException(); }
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
            if (dropped && benched != null && slot.inFormation)
            {
                slot.Init(null);
                Formation.TellSlotChanged(benched);
            }
        }
    }
}
