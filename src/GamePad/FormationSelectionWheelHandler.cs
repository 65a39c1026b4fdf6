using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    /// <summary>The formation wheel: a wedge for each formation layout of the data; the confirmed wedge sets the formation to it.</summary>
    public class FormationSelectionWheelHandler : WheelHandler
    {
        private readonly CrusadersGameController controller;

        public FormationSelectionWheelHandler(CrusadersGameController controller)
        {
            this.controller = controller;
            WheelWedgeTint = Color.green;
        }

        public override List<GamepadSelectorWheelDetails> GetWheelDetails()
        {
            List<GamepadSelectorWheelDetails> wedges = CrusadersGameDataSet.Instance.FormationLayouts.Select(layout => new GamepadSelectorWheelDetails
            {
                ID = layout.ID,
                Text = layout.Name,
                OnConfirmed = button => Apply(layout)
            }).ToList();
            return wedges.Count > 0 ? wedges : null;
        }

        /// <summary>
        /// Slot by slot, the named seat's recruited hero moves in and the hero there takes its
        /// former place (the bench when it came from there), as a drag does.
        /// </summary>
        private void Apply(FormationLayoutDef layout)
        {
            Formation formation = controller.Formation;
            foreach (FormationSlot slot in formation.Slots.Where(slot => slot.SlotID < layout.SeatIDs.Count))
            {
                List<Hero> seat;
                if (!controller.ActiveCampaignData.HeroHandler.HeroesBySeatID.TryGetValue(layout.SeatIDs[slot.SlotID], out seat))
                {
                    continue;
                }
                Hero hero = seat.First(candidate => candidate.InSeat);
                if (hero.Level <= 0 || hero.Slot == slot)
                {
                    continue;
                }
                FormationSlot former = hero.Slot;
                Hero displaced = slot.GetHero();
                slot.Init(hero);
                if (former != null)
                {
                    former.Init(displaced);
                }
                formation.TellSlotChanged(hero);
                if (displaced != null)
                {
                    formation.TellSlotChanged(displaced);
                }
            }
        }
    }
}
