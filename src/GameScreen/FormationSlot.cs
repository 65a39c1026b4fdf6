using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen.Formations.Character;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    public class FormationSlot
    {
        public FormationSlot(Formation formation, bool flag) { }
        public FormationSlotDef SlotDef { get; private set; }
        public int SlotID { get { throw new NotImplementedException(); } }
        public bool HasHero { get { throw new NotImplementedException(); } }
        public Hero GetHero() { throw new NotImplementedException(); }
        public FormationCharacter HeroGraphic { get; private set; }
        public int AttackX { get { throw new NotImplementedException(); } }
        public int AttackY { get { throw new NotImplementedException(); } }
        public Vector2 SlotPosition { get { throw new NotImplementedException(); } }
        public Vector2 SlotBasePosition { get; private set; }
        public bool Attackable { get { throw new NotImplementedException(); } }
        public bool ContainsTargetableHero { get { throw new NotImplementedException(); } }
        public void KillHero() { throw new NotImplementedException(); }
        public void DamageHero(double amount, bool flag, Monster attacker, Hero.HeroDamageType type) { throw new NotImplementedException(); }
        public void AddAttacker(Monster monster) { throw new NotImplementedException(); }
        public void RemoveAttacker(Monster monster) { throw new NotImplementedException(); }
        public void AddRangedAttacker(MonsterTarget monster, double duration) { throw new NotImplementedException(); }
        public bool IsMonsterAttacking(Monster monster) { throw new NotImplementedException(); }
        public Drawable DragClip { get; private set; }
        public Action<FormationSlot, Vector2, bool> OnDragged;
        public VectorD GetTargetLocationGlobal() { throw new NotImplementedException(); }
        public void InitFormation(FormationSlotDef def) { throw new NotImplementedException(); }
        public void Init(Hero hero) { throw new NotImplementedException(); }
        public void ConsoleDragInitiated() { throw new NotImplementedException(); }
        public void ConsoleMoveDrag(FormationSlot overSlot) { throw new NotImplementedException(); }
        public void ConsoleStopDragging() { throw new NotImplementedException(); }
    }
}
