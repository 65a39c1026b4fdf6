using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameScreenController.UIElements.GamepadHighlights;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GamePad
{
    /// <summary>A formation slot as a pad element: A picks up its hero or drops the dragged one; the stick moves the drag.</summary>
    public class GamepadFormationSlot : GamepadElement<FormationSlot>
    {
        /// <summary>The slot's highlight shows while it is selected (or holds the selected card's hero).</summary>
        public override bool OnGamepadSelectionChanged(bool wasSelected)
        {
            highlight.Alpha = wasSelected ? 1 : 0;
            return true;
        }

        public override bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (ParentObject == null || button != GamepadButton.A || mode != GamepadButtonMode.Down)
            {
                return false;
            }
            ConsoleCrusadersGameScreen screen = Screen;
            if (screen.CurrentDragSlot != null)
            {
                screen.StopDragHero();
                return true;
            }
            if (ParentObject.HasHero)
            {
                screen.SetDragHero(ParentObject);
                return true;
            }
            return false;
        }

        /// <summary>While a hero is dragged, the left stick moves the selection and the drag with it.</summary>
        public override bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            if (ParentObject == null || axis != GamepadAxis.LeftStick || Screen.CurrentDragSlot == null)
            {
                return false;
            }
            if (mode == GamepadAxisMode.Start)
            {
                GamepadManager.Instance.Moved(vector);
                GamepadFormationSlot over = GamepadManager.Instance.SelectedElement as GamepadFormationSlot;
                if (over != null)
                {
                    Screen.SetDragFormationSlot(over.ParentObject);
                }
            }
            return true;
        }

        /// <summary>The slot and its hero's health, as the display's text dump names the element.</summary>
        public override string ToString()
        {
            if (ParentObject == null)
            {
                return "Slot";
            }
            if (!ParentObject.HasHero)
            {
                return "Slot " + ParentObject.SlotID + ": empty";
            }
            Hero hero = ParentObject.GetHero();
            return "Slot " + ParentObject.SlotID + ": " + hero.Def.Name + " " + Utils.FormatBigNumber(hero.Health) + "/" + Utils.FormatBigNumber(hero.Def.Health);
        }

        private ConsoleCrusadersGameScreen Screen
        {
            get { return (ConsoleCrusadersGameScreen)ParentObject.Formation.Campaign.GameController.GameScreen; }
        }
    }
}
