using System;
using System.Linq;
using CrusadersGame.GamePad;
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    /// <summary>
    /// Bottom of the main screen: the card panel (the selected hero and the card row) above the
    /// attack panel (click damage and the attack controls), and the level-up amount of X.
    /// </summary>
    public class BottomBar : Drawable
    {
        public const int LEVEL_TO_UPGRADE = -1;

        /// <summary>The level-up amounts DPad down and up step through, lowest first.</summary>
        private static readonly int[] LevelUpAmounts = { 1, 10, 25, 100, LEVEL_TO_UPGRADE };

        private readonly CrusadersGameController controller;
        private readonly ConsoleAttackPanel attackPanel;
        private ConsoleCrusadersGameScreen.ScreenMode mode;

        public BottomBar(CrusadersGameController controller)
        {
            this.controller = controller;
            LevelUpAmount = 1;
            CardPanel = new ConsoleCardPanel(controller);
            attackPanel = new ConsoleAttackPanel(controller);
            addChild(CardPanel);
            addChild(attackPanel);
        }

        public int LevelUpAmount { get; private set; }
        public ConsoleCardPanel CardPanel { get; private set; }

        /// <summary>Remembers the pad's mode of the main screen.</summary>
        public void ModeChanged(ConsoleCrusadersGameScreen.ScreenMode mode)
        {
            this.mode = mode;
        }

        /// <summary>Steps the level-up amount (stopping at either end) and tells the campaign.</summary>
        public void ConsoleCycleLevelUpAmount(int step)
        {
            int index = Math.Max(0, Math.Min(Array.IndexOf(LevelUpAmounts, LevelUpAmount) + step, LevelUpAmounts.Length - 1));
            LevelUpAmount = LevelUpAmounts[index];
            controller.ActiveCampaignData.EventDispatcher.FireHeroLevelAmount(controller.ActiveCampaignData, LevelUpAmount);
        }

        /// <summary>Shows the hero in the card panel.</summary>
        public void HeroSelected(Hero hero)
        {
            CardPanel.Init(hero);
            Layout();
        }

        /// <summary>The first seated hero is selected; the attack panel follows the level amount and the gold.</summary>
        internal void Init()
        {
            ActiveCampaignData campaign = controller.ActiveCampaignData;
            CardPanel.Init(campaign.HeroHandler.HeroesBySeatID.Values.SelectMany(seat => seat).First(hero => hero.InSeat));
            attackPanel.Init();
            campaign.EventDispatcher.HeroLevelAmount += attackPanel.HeroLevelAmount;
            campaign.EventDispatcher.GoldChanged += attackPanel.GoldChanged;
            Layout();
        }

        private void Layout()
        {
            int width = GameSettings.ScreenWidth;
            int attackHeight = ConsoleAttackPanel.BaseHeight * width / ConsoleAttackPanel.BaseWidth;
            int cardHeight = ConsoleHeroCardsDisplay.BaseHeight * width / ConsoleAttackPanel.BaseWidth;
            CardPanel.Layout(width, cardHeight);
            attackPanel.Layout(width, attackHeight);
            attackPanel.Y = cardHeight;
            Y = GameSettings.ScreenHeight - cardHeight - attackHeight;
        }
    }
}
