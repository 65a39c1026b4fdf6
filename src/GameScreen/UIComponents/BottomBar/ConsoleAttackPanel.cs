/*
 * Bottom-bar panel that pairs the click damage box with the attack controls and scales both from a
 * 1920-wide design. Init fills the box from the active campaign data and gold, then hands the
 * box's LevelUpAmount to the controls. HeroLevelAmount and GoldChanged both re-run Init, so the
 * controls are refilled from current data after the level amount or gold changes.
 */
using UnityEngine;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
	public class ConsoleAttackPanel : BottomBarPanel
	{
		public static int BaseWidth = 1920;
		public static int BaseHeight = 292;

		private ConsoleClickDamageBox clickDamageBox;
		private AttackControlsPanel attackControlsPanel;

		public ConsoleAttackPanel(CrusadersGameController gameController) : base(gameController)
		{
			clickDamageBox = new ConsoleClickDamageBox(gameController);
			addChild(clickDamageBox);

			attackControlsPanel = new AttackControlsPanel(this, gameController);
			addChild(attackControlsPanel);
		}

		public void Init()
		{
			clickDamageBox.Init(gameController.ActiveCampaignData, gameController.ActiveCampaignData.Gold);
			clickDamageBox.AttachChangeListener(gameController.ActiveCampaignData);
			attackControlsPanel.Init(clickDamageBox.LevelUpAmount);
		}

		public override void Layout(int width, int height)
		{
			float scale = (float)width / BaseWidth;

			clickDamageBox.Layout((int)(clickDamageBox.BaseWidth * scale), (int)(clickDamageBox.BaseHeight * scale));
			attackControlsPanel.Layout((int)(attackControlsPanel.BaseWidth * scale), (int)(attackControlsPanel.BaseHeight * scale));

			// Offsets are design units times scale. For example, width 1280 gives scale 0.667, so
			// X is about 461 and the controls sit 80 pixels above the bottom unsafe margin.
			attackControlsPanel.X = 692f * scale;
			attackControlsPanel.Y = height - GameSettings.UnsafeSpaceEnd - 120 * scale;
		}

		public void HeroLevelAmount(ActiveCampaignData e, int data)
		{
			clickDamageBox.HeroLevelAmountEvent(e, data);
			Init();
		}

		public void GoldChanged(ActiveCampaignData e, double data)
		{
			Init();
		}
	}
}
