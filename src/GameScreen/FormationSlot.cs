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
        public FormationSlotDef SlotDef { get; set; }
        public int SlotID { get; set; }
        public bool HasHero { get; set; }
        public Hero GetHero() { throw new NotImplementedException(); }
        public FormationCharacter HeroGraphic { get; set; }
        public int AttackX { get; set; }
        public int AttackY { get; set; }
        public Vector2 SlotPosition { get; set; }
        public Vector2 SlotBasePosition { get; set; }
        public bool Attackable { get; set; }
        public bool ContainsTargetableHero { get; set; }
        public void KillHero() { throw new NotImplementedException(); }
        public void DamageHero(double amount, bool flag, Monster attacker, Hero.HeroDamageType type) { throw new NotImplementedException(); }
        public void AddAttacker(Monster monster) { throw new NotImplementedException(); }
        public void RemoveAttacker(Monster monster) { throw new NotImplementedException(); }
        public void AddRangedAttacker(MonsterTarget monster, double duration) { throw new NotImplementedException(); }
        public bool IsMonsterAttacking(Monster monster) { throw new NotImplementedException(); }
        public Drawable DragClip { get; set; }
        public Action<FormationSlot, Vector2, bool> OnDragged;
        public VectorD GetTargetLocationGlobal() { throw new NotImplementedException(); }
        public void InitFormation(FormationSlotDef def) { throw new NotImplementedException(); }
        public void Init(Hero hero) { throw new NotImplementedException(); }
        public void ConsoleDragInitiated() { throw new NotImplementedException(); }
        public void ConsoleMoveDrag(FormationSlot overSlot) { throw new NotImplementedException(); }
        public void ConsoleStopDragging() { throw new NotImplementedException(); }
    }
}
