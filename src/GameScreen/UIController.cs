using System;
using CrusadersGame.GameScreen.UIComponents.BottomBar;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>The main screen's UI on the UI layer: the campaign's gold at the top, the bottom bar.</summary>
    public class UIController
    {
        private readonly CrusadersGameController controller;
        private readonly Drawable goldText = new Drawable();

        public UIController(CrusadersGameController controller, Drawable uiLayer)
        {
            this.controller = controller;
            BottomBar = new BottomBar(controller);
            uiLayer.addChild(goldText);
            uiLayer.addChild(BottomBar);
            goldText.X = GameSettings.UnsafeSpaceSide;
            goldText.Y = GameSettings.UnsafeSpaceEnd;
        }

        public CrusadersGame.GameScreen.UIComponents.BottomBar.BottomBar BottomBar { get; private set; }
        public void ShowBossPowerupPopup(bool isBoss, float powerMultiplier) { throw new NotImplementedException(); }
        public void HideBossPowerupPopup() { throw new NotImplementedException(); }

        /// <summary>Fills the bottom bar's panels with the campaign.</summary>
        internal void Init()
        {
            BottomBar.Init();
            ShowGold(controller.ActiveCampaignData, controller.ActiveCampaignData.Gold);
            controller.ActiveCampaignData.EventDispatcher.GoldChanged += ShowGold;
        }

        private void ShowGold(ActiveCampaignData campaign, double gold)
        {
            goldText.SetText("Gold: " + Utils.FormatBigNumber(gold), "Tiamat36");
        }
    }
}
