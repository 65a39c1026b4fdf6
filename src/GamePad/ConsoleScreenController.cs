/*
 * Sets the contract for the per-mode controllers that the game screen swaps between: each reports
 * its mode and wheel, builds and exposes gamepad elements, and is initialised, cleared and updated
 * by the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.GamePad;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GamePad
{
    public abstract class ConsoleScreenController
    {
        public abstract ConsoleCrusadersGameScreen.ScreenMode Mode { get; }
        public abstract WheelHandler WheelHandler { get; }
        protected CrusadersGameController controller;

        public abstract IEnumerable<IGamepadElement> ActiveElements { get; }
        public abstract void Init();
        public abstract void Clear();
        public abstract void Update(float timeElapsed);

        public abstract IEnumerable<IGamepadElement> GenerateElements();
    }

}
