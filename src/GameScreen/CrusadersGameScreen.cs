using System;
using UnityGameEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GameScreenController;

namespace CrusadersGame.GameScreen
{
    public class CrusadersGameScreen
    {
        public CrusadersGameScreen(UnityGameEngine.Game parentGame, UnityGameEngine.GameScreenController.ScreenController screenController) { }
        protected CrusadersGameController gameController;
        protected Drawable characterLayer;
        protected UIController uiController;
        public Drawable CharacterLayer { get; set; }
        public Drawable UILayer { get; set; }
        public UIController UIController { get; set; }
        public virtual void Update(float timeElapsed) { throw new NotImplementedException(); }
    }
}
