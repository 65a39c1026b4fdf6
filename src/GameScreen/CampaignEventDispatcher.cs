using System;
using CrusadersGame.Defs;

namespace CrusadersGame.GameScreen
{
    public class CampaignEventDispatcher
    {
        public event Action<ActiveCampaignData, MonsterDef> MonsterKilled;
        public event Action<ActiveCampaignData> AllHeroesKilled;
        public event Action<ActiveCampaignData, int> HeroLevelAmount;
        public event Action<ActiveCampaignData, double> GoldChanged;
        public event Action<ActiveCampaignData, Hero> HeroLeveled;
        public event Action<ActiveCampaignData, Hero, UpgradeDef> HeroUpgradeAdded;
        public event Action<ActiveCampaignData, Hero> HeroSlotChanged;
        public event Action<ActiveCampaignData, BuffDef> BuffInventoryChanged;
        public void FireDOTKilledMonster(Monster monster, Hero hero, AttackDef attack) { throw new NotImplementedException(); }
        public void FireMonsterExplosionKills(int count) { throw new NotImplementedException(); }
        public void FireConsoleDragHeroChanged(FormationSlot slot) { throw new NotImplementedException(); }
    }
}
