using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public class AttackScreenController : ConsoleScreenController
    {
        public AttackScreenController(CrusadersGameController controller) { }
        public override ConsoleCrusadersGameScreen.ScreenMode Mode { get { throw new NotImplementedException(); } }
        public override WheelHandler WheelHandler { get { throw new NotImplementedException(); } }
        public override IEnumerable<IGamepadElement> ActiveElements { get { throw new NotImplementedException(); } }
        public override void Init() { throw new NotImplementedException(); }
        public override void Clear() { throw new NotImplementedException(); }
        public override void Update(float timeElapsed) { throw new NotImplementedException(); }
        public override IEnumerable<IGamepadElement> GenerateElements() { throw new NotImplementedException(); }
    }
}
