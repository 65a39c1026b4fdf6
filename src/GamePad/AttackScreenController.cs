using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.Distractions;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GamePad
{
    /// <summary>Attack mode: the live area's distractions are what the pad selects.</summary>
    public class AttackScreenController : ConsoleScreenController
    {
        private readonly ObjectPool<GamepadDistraction> distractionPool = new ObjectPool<GamepadDistraction>();
        private readonly List<IGamepadElement> elements = new List<IGamepadElement>();

        public AttackScreenController(CrusadersGameController controller)
        {
            this.controller = controller;
        }

        public override ConsoleCrusadersGameScreen.ScreenMode Mode { get { return ConsoleCrusadersGameScreen.ScreenMode.Attack; } }
        public override WheelHandler WheelHandler { get { throw new NotImplementedException(); } }
        public override IEnumerable<IGamepadElement> ActiveElements { get { return elements; } }

        public override void Init()
        {
        }

        public override void Clear()
        {
            ClearElements();
        }

        /// <summary>In attack mode, the pad's elements are built again once one of them has left the field.</summary>
        public override void Update(float timeElapsed)
        {
            var screen = (ConsoleCrusadersGameScreen)controller.GameScreen;
            if (screen.ActiveMode == ConsoleCrusadersGameScreen.ScreenMode.Attack
                && elements.OfType<GamepadDistraction>().Any(element => !element.ParentObject.Active))
            {
                GamepadManager.Instance.RefreshOwner();
            }
        }

        /// <summary>A pad element over each active distraction of the live area.</summary>
        public override IEnumerable<IGamepadElement> GenerateElements()
        {
            ClearElements();
            foreach (Distraction distraction in controller.Area.Distractions.Where(distraction => distraction.Active))
            {
                GamepadDistraction element = distractionPool.GetNextObject();
                element.Init(distraction);
                element.X = distraction.Graphic.X;
                element.Y = distraction.Graphic.Y;
                controller.GameScreen.CharacterLayer.addChild(element);
                elements.Add(element);
            }
            return elements;
        }

        private void ClearElements()
        {
            foreach (GamepadDistraction element in elements.OfType<GamepadDistraction>())
            {
                // Deselected while it still has its distraction, whose outline it takes off.
                if (GamepadManager.Instance.SelectedElement == element)
                {
                    GamepadManager.Instance.SelectElement(null);
                }
                element.Deinit();
                element.RemoveFromParent();
                distractionPool.ReturnObject(element);
            }
            elements.Clear();
        }
    }
}
