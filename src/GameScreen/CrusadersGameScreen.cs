using CrusadersGame.Dialogs;
using CrusadersGame.User;
using UnityGameEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GameScreenController;

namespace CrusadersGame.GameScreen
{
    /// <summary>
    /// The play screen: its layers (characters, UI, dialogs, bottom to top), the session's
    /// controller and the UI controller.
    /// </summary>
    public class CrusadersGameScreen : Drawable
    {
        public CrusadersGameScreen(UnityGameEngine.Game parentGame, UnityGameEngine.GameScreenController.ScreenController screenController)
        {
            characterLayer = new Drawable();
            UILayer = new Drawable();
            Drawable dialogLayer = new Drawable();
            addChild(characterLayer);
            addChild(UILayer);
            addChild(dialogLayer);
            GameDialogs.Instance.DialogLayer = dialogLayer;

            gameController = new CrusadersGameController(this, parentGame, UserData.Instance);
            // The bottom bar's panels read the UI controller through the screen, so it is built
            // before they are initialised.
            uiController = new UIController(gameController, UILayer);
            uiController.Init();
        }

        protected CrusadersGameController gameController;
        protected Drawable characterLayer;
        protected UIController uiController;
        public Drawable CharacterLayer { get { return characterLayer; } }
        public Drawable UILayer { get; private set; }
        public UIController UIController { get { return uiController; } }
        /// <summary>One frame of the game, unless it is paused: the live area and its monsters, the heroes' figures, then the projectiles.</summary>
        public virtual void Update(float timeElapsed)
        {
            if (!gameController.Paused)
            {
                gameController.Area.Update(timeElapsed);
                foreach (FormationSlot slot in gameController.Formation.Slots)
                {
                    slot.HeroGraphic.Update(timeElapsed);
                }
                ProjectileManager.Instance.Update(timeElapsed);
            }
        }
    }
}
