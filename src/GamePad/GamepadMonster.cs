using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameScreenController.UIElements.GamepadHighlights;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GamePad
{
    /// <summary>A monster as a pad element in attack mode: selecting it brightens its selection overlay; A clicks it.</summary>
    public class GamepadMonster : GamepadElement<Monster>
    {
        private static readonly GraphicDef selectDef = GraphicFactory.Instance.GetGraphicDefByName("MonsterSelect");

        /// <summary>The monster carries its selection overlay, dim until selected, while it is a pad element.</summary>
        public override void Init(Monster parentObject)
        {
            base.Init(parentObject);
            parentObject.AddOverlayGraphic(selectDef, true);
        }

        public override void Deinit()
        {
            ParentObject.RemoveOverlayGraphic(selectDef, true);
            base.Deinit();
        }

        public override bool OnGamepadSelectionChanged(bool wasSelected)
        {
            highlight.Alpha = wasSelected ? 1 : 0;
            if (ParentObject != null)
            {
                ParentObject.OnGamepadSelectionChanged(wasSelected);
            }
            return true;
        }

        public override bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (ParentObject == null || button != GamepadButton.A || mode != GamepadButtonMode.Down)
            {
                return false;
            }
            ParentObject.MonsterClicked(ParentObject.MonsterGraphic);
            return true;
        }

        public override bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            return false;
        }

        /// <summary>The monster and its health, as the display's text dump names the element.</summary>
        public override string ToString()
        {
            if (ParentObject == null)
            {
                return "Monster";
            }
            return ParentObject.MonsterDef.Name + " " + Utils.FormatBigNumber(System.Math.Max(0, ParentObject.Health)) + "/" + Utils.FormatBigNumber(ParentObject.MonsterDef.MaxHealth);
        }
    }
}
