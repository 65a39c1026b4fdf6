/*
 * Wraps a Distraction as a gamepad element. Selecting it shows the highlight and adds a red
 * outline live effect to the distraction's graphic, and deselecting hides the highlight and
 * removes that same effect instance. Holding A simulates a click, but only while the distraction
 * exists and is active.
 */
using UnityEngine;
using UnityGameEngine.GameScreenController.UIElements.GamepadHighlights;
using UnityGameEngine;
using UnityGameEngine.GamePad;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.Distractions;
using CrusadersGame.GameScreen.VisualEffects;

namespace CrusadersGame.GamePad
{
	public class GamepadDistraction : GamepadElement<Distraction>
    {
        OutlineEffect effect;

        public GamepadDistraction()
        {
            removeChild(highlight);
            this.highlight.SetSequence(1, 0);
        }

        public override bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (ParentObject == null || ParentObject.Active == false) return false;

            // The click needs A in Hold mode. A plain press down is not handled.
            if (button == GamepadButton.A && mode == GamepadButtonMode.Hold)
            {
                ParentObject.SimulateClick();
                return true;
            }
            return false;
        }
        public override bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            // Axis input is never consumed, whether the distraction is active or not.
            if (ParentObject == null || ParentObject.Active == false) return false;
            return false;
        }
        public override bool OnGamepadSelectionChanged(bool wasSelected)
        {
            if (wasSelected)
            {
                this.highlight.Alpha = 1;
                // A new effect is built on each selection and kept in the field, so that
                // deselecting removes exactly the instance that was added.
                this.effect = new OutlineEffect();
                effect.Color.Value = Color.red;
                effect.Passes.Value = 2.0f;
                effect.AlphaCutoff.Value = .5f;

                this.ParentObject.Graphic.AddLiveEffect(this.effect);
            }
            else
            {
                this.highlight.Alpha = 0;
                this.ParentObject.Graphic.RemoveLiveEffect(this.effect);
            }
            return true;
        }
    }
}
