/*
 * Builds the gamepad's ultimate wheel from the formation slots, with one wedge per qualifying slot
 * keyed by its slot id, and tints the wheel's wedges red.
 */
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    /// <summary>The ultimate wheel: a wedge for each seated hero whose ultimate attack is ready; the confirmed wedge fires it.</summary>
    public class UltimateWheelHandler : WheelHandler
    {
        private readonly CrusadersGameController controller;

        public UltimateWheelHandler(CrusadersGameController controller)
        {
            this.controller = controller;
            WheelWedgeTint = Color.red;
        }

        public override List<GamepadSelectorWheelDetails> GetWheelDetails()
        {
            // The null check on Ultimate comes before Ready, and && stops early, so a hero without
            // an ultimate is skipped and Ready is never read on null.
            List<GamepadSelectorWheelDetails> wedges = controller.Formation.Slots
                .Where(slot => slot.ContainsTargetableHero && slot.GetHero().Ultimate != null && slot.GetHero().Ultimate.Ready)
                .Select(slot => new GamepadSelectorWheelDetails
                {
                    ID = slot.SlotID,
                    Text = slot.GetHero().Def.Name,
                    OnConfirmed = button => slot.HeroGraphic.FireUltimate()
                }).ToList();
            // When no hero qualifies, the result is null, not an empty list.
            return wedges.Count > 0 ? wedges : null;
        }
    }
}
