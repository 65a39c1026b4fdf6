using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public class AttackScreenController : ConsoleScreenController
    {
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
            elements.Clear();
        }

        public override void Update(float timeElapsed)
        {
        }

        public override IEnumerable<IGamepadElement> GenerateElements() { throw new NotImplementedException(); }
    }
}
