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
        public Drawable CharacterLayer { get { return characterLayer; } }
        public Drawable UILayer { get; private set; }
        public UIController UIController { get { return uiController; } }
        public virtual void Update(float timeElapsed) { }
    }
}
