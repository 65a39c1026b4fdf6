using System;
using CrusadersGame.GameChanges.GameRules;
using CrusadersGame.User;
using UnityGameEngine;

namespace CrusadersGame.GameScreen
{
    public class CrusadersGameController
    {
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
        public void Pause() { throw new NotImplementedException(); }
        public void Resume() { throw new NotImplementedException(); }
        public void SetActiveAreaByID(int areaID, bool fromUser) { throw new NotImplementedException(); }
    }
}
