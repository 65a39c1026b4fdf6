using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityEngine;

namespace CrusadersGame.GameScreen
{
    /// <summary>The party's slots, laid out by the campaign's formation.</summary>
    public class Formation
    {
        private readonly List<FormationSlot> slots = new List<FormationSlot>();

        /// <summary>The campaign's slots; its starting heroes take the first ones, in order.</summary>
        public Formation(ActiveCampaignData campaign)
        {
            Campaign = campaign;
            foreach (FormationSlotDef def in campaign.Def.FormationSlots)
            {
                var slot = new FormationSlot(this, true);
                slot.InitFormation(def);
                slots.Add(slot);
            }
            for (int i = 0; i < campaign.Def.StartingHeroes.Count && i < slots.Count; i++)
            {
                slots[i].Init(campaign.HeroHandler.GetHero(campaign.Def.StartingHeroes[i]));
            }
        }

        public IEnumerable<FormationSlot> Slots { get { return slots; } }

        internal ActiveCampaignData Campaign { get; private set; }

        /// <summary>A hero was seated, moved or benched.</summary>
        internal void TellSlotChanged(Hero hero)
        {
            Campaign.EventDispatcher.FireHeroSlotChanged(Campaign, hero);
        }
        public int NumAliveHeroes { get { throw new NotImplementedException(); } }
        public Rect FormationBounds { get { throw new NotImplementedException(); } }
        public IEnumerable<FormationSlot> GetAttackTargets(AttackDef.AttackTarget target) { throw new NotImplementedException(); }
    }
}
