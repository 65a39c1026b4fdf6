using System;
using CrusadersGame.GameChanges.GameRules;
using CrusadersGame.User;
using UnityGameEngine;

namespace CrusadersGame.GameScreen
{
    public class CrusadersGameController
    {
        public ActiveCampaignData ActiveCampaignData { get; set; }
        public UserData UserData { get; set; }
        public GameRuleSet CurrentRules { get; set; }
        public Area Area { get; set; }
        public Formation Formation { get; set; }
        public CrusadersGameScreen GameScreen { get; set; }
        public GooberManager GooberManager { get; set; }
        public TutorialEvents TutorialEvents { get; set; }
        public TutorialController TutorialController { get; set; }
        public bool TutorialActive { get; set; }
        public GamePlayAreaRect PlayAreaRect { get; set; }
        public UnityGameEngine.Game Game { get; set; }
        public bool Paused { get; set; }
        public bool Transistioning { get; set; }
        public void Pause() { throw new NotImplementedException(); }
        public void Resume() { throw new NotImplementedException(); }
        public void SetActiveAreaByID(int areaID, bool fromUser) { throw new NotImplementedException(); }
    }
}
