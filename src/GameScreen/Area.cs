using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen.Background;
using CrusadersGame.GameScreen.VisualEffects;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    public class Area
    {
        public ObjectPool<DamageText> damageTextPool;
        public CrusadersGameController GameController { get; private set; }
        public EffectKeyCollection EffectKeys { get; private set; }
        public bool Active { get; private set; }
        public AreaLevel AreaLevel { get; private set; }
        public float ScrollSpeed { get { throw new NotImplementedException(); } }
        public double AreaSizeSpeedScale { get { throw new NotImplementedException(); } }
        public ScrollingBackground ScrollingBackground { get; private set; }
        public IEnumerable<Monster> ActiveMonsters { get { throw new NotImplementedException(); } }
        public Drawable GetMonsterLayer() { throw new NotImplementedException(); }
        public void AddBloodSplatter(int x, int y) { throw new NotImplementedException(); }
        public void AddAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects) { throw new NotImplementedException(); }
        public void RemoveAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects) { throw new NotImplementedException(); }
        public FormationSlot GetAttackTarget(AttackDef.AttackTarget target) { throw new NotImplementedException(); }
        public FormationSlot GetAttackTarget(AttackDef.AttackTarget target, IEnumerable<FormationSlot> exclude) { throw new NotImplementedException(); }
        public void AreaFailed() { throw new NotImplementedException(); }
        public void DeactivateMonster(Monster monster) { throw new NotImplementedException(); }
        public void HealAllMonstersPercent(double percent) { throw new NotImplementedException(); }
        public IEnumerable<Monster> GetMonstersInRange(float x, float y, float range) { throw new NotImplementedException(); }
        public Monster ActivateMonster(MonsterDef def, MonsterGenerator generator, int x, int y, bool flag) { throw new NotImplementedException(); }
        public void GotoPrevArea(bool fromUser) { throw new NotImplementedException(); }
    }
}
