using System;
using CrusadersGame.Defs;

namespace CrusadersGame.GameScreen
{
    /// <summary>The campaign's events.</summary>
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
        /// <summary>A hero's damage over time killed a monster (the kill itself pays as any other); nothing in the game listens to it.</summary>
        public void FireDOTKilledMonster(Monster monster, Hero hero, AttackDef attack)
        {
        }

        /// <summary>Monsters killed by another's explosion; nothing in the game listens to it.</summary>
        public void FireMonsterExplosionKills(int count)
        {
        }

        /// <summary>The pad's drag of a hero began or ended (null); nothing in the game listens to it.</summary>
        public void FireConsoleDragHeroChanged(FormationSlot slot)
        {
        }

        /// <summary>The click damage changed (click levels bought).</summary>
        internal event Action<ActiveCampaignData> ClickDamageChanged;

        /// <summary>The party's DPS changed without the player's doing (a hero went down or got up).</summary>
        internal event Action<ActiveCampaignData> DPSChanged;

        internal void FireClickDamageChanged(ActiveCampaignData campaign)
        {
            if (ClickDamageChanged != null) ClickDamageChanged(campaign);
        }

        internal void FireDPSChanged(ActiveCampaignData campaign)
        {
            if (DPSChanged != null) DPSChanged(campaign);
        }

        internal void FireMonsterKilled(ActiveCampaignData campaign, MonsterDef monster)
        {
            if (MonsterKilled != null) MonsterKilled(campaign, monster);
        }

        internal void FireAllHeroesKilled(ActiveCampaignData campaign)
        {
            if (AllHeroesKilled != null) AllHeroesKilled(campaign);
        }

        internal void FireHeroLevelAmount(ActiveCampaignData campaign, int amount)
        {
            if (HeroLevelAmount != null) HeroLevelAmount(campaign, amount);
        }

        internal void FireGoldChanged(ActiveCampaignData campaign, double gold)
        {
            if (GoldChanged != null) GoldChanged(campaign, gold);
        }

        internal void FireHeroLeveled(ActiveCampaignData campaign, Hero hero)
        {
            if (HeroLeveled != null) HeroLeveled(campaign, hero);
        }

        internal void FireHeroUpgradeAdded(ActiveCampaignData campaign, Hero hero, UpgradeDef upgrade)
        {
            if (HeroUpgradeAdded != null) HeroUpgradeAdded(campaign, hero, upgrade);
        }

        internal void FireHeroSlotChanged(ActiveCampaignData campaign, Hero hero)
        {
            if (HeroSlotChanged != null) HeroSlotChanged(campaign, hero);
        }

        internal void FireBuffInventoryChanged(ActiveCampaignData campaign, BuffDef buff)
        {
            if (BuffInventoryChanged != null) BuffInventoryChanged(campaign, buff);
        }
    }
}
