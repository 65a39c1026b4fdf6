/*
 * The constructor builds a session from UserData: it takes the active campaign, gives that
 * campaign a back-reference, builds the play area, the tutorial objects, the formation and the
 * goober manager, and then enters area 1. Later area changes deactivate the old Area and raise
 * Transistioning for one second through a single shared timer. Pause and Resume only set the
 * Paused flag.
 */
using System;
using CrusadersGame.GameChanges.GameRules;
using CrusadersGame.User;
using UnityGameEngine;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>Hub of one game session: the player's data, the campaign, the formation and the screen.</summary>
    public class CrusadersGameController
    {
        /// <summary>The fight takes place between these heights, above the bottom bar.</summary>
        private const int PlayAreaTop = 200;
        private const int PlayAreaBottom = 600;

        /// <summary>Seconds the screen takes to move to another area.</summary>
        private const float TransitionSeconds = 1f;
        /// <summary>
        /// This one timer is shared by every area change and clears Transistioning when it runs
        /// out.
        /// </summary>
        private readonly SimpleTimer transitionTimer = new SimpleTimer();

        public CrusadersGameController(CrusadersGameScreen gameScreen, UnityGameEngine.Game game, UserData userData)
        {
            GameScreen = gameScreen;
            Game = game;
            UserData = userData;
            ActiveCampaignData = userData.ActiveCampaignData;
            // The back-reference is set before Formation is built from the same campaign object.
            ActiveCampaignData.GameController = this;
            CurrentRules = ActiveCampaignData.CurrentRules;
            // The play area spans the full screen width, between heights 200 and 600.
            PlayAreaRect = new GamePlayAreaRect(GameSettings.ScreenWidth, PlayAreaTop, PlayAreaBottom);
            TutorialEvents = new TutorialEvents();
            TutorialController = new TutorialController();
            Formation = new Formation(ActiveCampaignData);
            GooberManager = new GooberManager(this);
            // This runs last, after every other member is set, because new Area receives this
            // controller. Area is still null at this point, so the first area starts with no
            // transition.
            SetActiveAreaByID(1, false);
        }

        public ActiveCampaignData ActiveCampaignData { get; private set; }
        public UserData UserData { get; private set; }
        public GameRuleSet CurrentRules { get; private set; }
        public Area Area { get; private set; }
        public Formation Formation { get; private set; }
        public CrusadersGameScreen GameScreen { get; private set; }
        public GooberManager GooberManager { get; private set; }
        public TutorialEvents TutorialEvents { get; private set; }
        public TutorialController TutorialController { get; private set; }
        public bool TutorialActive { get; private set; }
        public GamePlayAreaRect PlayAreaRect { get; private set; }
        public UnityGameEngine.Game Game { get; private set; }
        public bool Paused { get; private set; }
        public bool Transistioning { get; private set; }

        public void Pause()
        {
            Paused = true;
        }

        public void Resume()
        {
            Paused = false;
        }

        /// <summary>Goes to area level areaID (1 at the least); the first area of a session needs no transition.</summary>
        public void SetActiveAreaByID(int areaID, bool fromUser)
        {
            // Only a change away from an existing area deactivates the old one and starts the
            // transition.
            if (Area != null)
            {
                Area.Deactivate();
                Transistioning = true;
                // The new Area is built at once, so while Transistioning is true, Area already
                // refers to the new level.
                transitionTimer.Start(TransitionSeconds, () => Transistioning = false);
            }
            // Math.Max turns 0 or a negative id into 1, so SetActiveAreaByID(0, true) builds area
            // 1.
            Area = new Area(this, Math.Max(1, areaID));
            ActiveCampaignData.CurrentArea = Area.Def;
        }
    }
}
