using System;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameChanges.GameRules;

namespace CrusadersGame.GameScreen
{
    public class ActiveCampaignData : IEffectOwner
    {
        public EffectKeyCollection EffectKeys { get; set; }
        public CampaignEventDispatcher EventDispatcher { get; set; }
        public CrusadersGameController GameController { get; set; }
        public GameRuleSet CurrentRules { get; set; }
        public AreaDef CurrentArea { get; set; }
        public AdventureDef AdventureDef { get; set; }
        public HeroHandler HeroHandler { get; set; }
        public double Gold { get; set; }
        public double BaseDPS { get; set; }
        public double AttackBasedDPS { get; set; }
        public double ClickDamage { get; set; }
        public int HighestAvailableAreaLevel { get; set; }
        public void BuyClickLevels(int levels) { throw new NotImplementedException(); }
        public void RemoveEffectKey(EffectKey key) { throw new NotImplementedException(); }
    }
}
