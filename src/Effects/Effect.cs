using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Effects
{
    public class Effect
    {
        public Effect(CrusadersGameController controller, IEffectSource source, EffectDef def, IEffectOwner owner) { }
        public Hero Owner { get; set; }
        public IEffectSource Source { get; private set; }
        public EffectDef Def { get; private set; }
        public EffectKey BaseEffectKey { get; private set; }
        public EffectKeyCollection EffectBonuses { get; private set; }
        public bool RequiresActiveOwner { get; set; }
        public void OverrideOwnerName(string name) { throw new NotImplementedException(); }
        public void RemoveOnFinish() { throw new NotImplementedException(); }
        public void CheckRequirementsAndApply() { throw new NotImplementedException(); }
        public void UnApply() { throw new NotImplementedException(); }
        public void SetEffectTime(double seconds) { throw new NotImplementedException(); }
        public void SetEffectTimeStack(EffectKeyDef.TimeStackType stackType) { throw new NotImplementedException(); }
        public void UpdateSource(IEffectSource source) { throw new NotImplementedException(); }
    }
}
