using System;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameChanges.GameRules;

namespace CrusadersGame.GameScreen
{
    public class ActiveCampaignData : IEffectOwner
    {
        public EffectKeyCollection EffectKeys { get; private set; }
        public CampaignEventDispatcher EventDispatcher { get; private set; }
        public CrusadersGameController GameController { get; private set; }
        public GameRuleSet CurrentRules { get; private set; }
        public AreaDef CurrentArea { get; private set; }
        public AdventureDef AdventureDef { get; private set; }
        public HeroHandler HeroHandler { get; private set; }
        public double Gold { get; private set; }
        public double BaseDPS { get { throw new NotImplementedException(); } }
        public double AttackBasedDPS { get { throw new NotImplementedException(); } }
        public double ClickDamage { get { throw new NotImplementedException(); } }
        public int HighestAvailableAreaLevel { get { throw new NotImplementedException(); } }
        public void BuyClickLevels(int levels) { throw new NotImplementedException(); }
        public void RemoveEffectKey(EffectKey key) { throw new NotImplementedException(); }
    }
}
