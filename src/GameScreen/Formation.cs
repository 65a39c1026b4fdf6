using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using UnityEngine;

namespace CrusadersGame.GameScreen
{
    /// <summary>The party's slots, laid out by the campaign's formation.</summary>
    public class Formation
    {
        private const float SeatSize = 100;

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

        /// <summary>A hero went down: with no hero left standing the party is wiped and the area is failed.</summary>
        internal void HeroDown()
        {
            Campaign.EventDispatcher.FireDPSChanged(Campaign);
            if (NumAliveHeroes == 0)
            {
                Campaign.EventDispatcher.FireAllHeroesKilled(Campaign);
                Campaign.GameController.Area.AreaFailed();
            }
        }

        /// <summary>Brings the downed heroes back.</summary>
        internal void ReviveHeroes()
        {
            foreach (FormationSlot slot in slots.Where(slot => slot.HasHero))
            {
                slot.GetHero().Revive();
            }
            Campaign.EventDispatcher.FireDPSChanged(Campaign);
        }

        /// <summary>A hero was seated, moved or benched.</summary>
        internal void TellSlotChanged(Hero hero)
        {
            Campaign.EventDispatcher.FireHeroSlotChanged(Campaign, hero);
        }
        public int NumAliveHeroes { get { return slots.Count(slot => slot.ContainsTargetableHero); } }

        /// <summary>The area the seats cover (each seat a 100 px square above its position).</summary>
        public Rect FormationBounds
        {
            get
            {
                float xMin = slots.Min(slot => slot.SlotBasePosition.x) - SeatSize / 2;
                float xMax = slots.Max(slot => slot.SlotBasePosition.x) + SeatSize / 2;
                float yMin = slots.Min(slot => slot.SlotBasePosition.y) - SeatSize;
                float yMax = slots.Max(slot => slot.SlotBasePosition.y);
                return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
            }
        }

        /// <summary>The seats a monster attack hits: FRONT_2_COL takes every targetable hero of the two front columns.</summary>
        public IEnumerable<FormationSlot> GetAttackTargets(AttackDef.AttackTarget target)
        {
            var targetable = slots.Where(slot => slot.ContainsTargetableHero).ToList();
            var columns = targetable.Select(slot => slot.SlotDef.Column).Distinct().OrderBy(column => column).Take(target == AttackDef.AttackTarget.FRONT_2_COL ? 2 : 1).ToList();
            return targetable.Where(slot => columns.Contains(slot.SlotDef.Column)).ToList();
        }
    }
}
