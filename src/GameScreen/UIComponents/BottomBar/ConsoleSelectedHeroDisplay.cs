/*
 * Draws the large detail box for the selected hero: portrait, name, a Details prompt, a level
 * progress bar and a purchase prompt. The prompt's text, colour and enabled state follow gold and
 * the bottom bar's level-up amount. Init binds a hero and subscribes to campaign events once. Four
 * handlers (gold, level amount, hero leveled, upgrade added) recompute the prompt, and LevelUp
 * acts on the amount that computation resolved. ChangeMode tweens a step scale between 1 and
 * MaxScale, and each step re-runs Layout so the box grows about its centre. Update must be called
 * every frame for the bar to animate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;
using CrusadersGame.Defs;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
	public class ConsoleSelectedHeroDisplay : Drawable
	{
		public static readonly int BaseWidth = 680;
		public static readonly int BaseHeight = 184;

		/// <summary>
		/// The card strip also uses this factor to reserve the enlarged slot width.
		/// </summary>
		public static readonly float MaxScale = 1.2f;

		private Drawable background = new Drawable("ContainerBox1");
		private UniformScaledGraphic heroPortrait = new UniformScaledGraphic();
		private DropShadowText heroName = new DropShadowText();
		private ConsoleButton selectButton = new ConsoleButton();
		private ConsoleProgressBar levelBar = new ConsoleProgressBar("MainScreen_AreaBG", "MainScreen_ProgressBar_Yellow", "MainScreen_AreaBorder");
		private DrawableButton purchaseButton = new DrawableButton("Button_SimpleGreen", string.Empty);
		private ConsoleButton consolePurchaseButton = new ConsoleButton();

		private int embedHeight = 36;

		private string[] textFonts = new string[]{ "Tiamat36", "Tiamat26", "Tiamat20", "Tiamat18", "Tiamat16", "Tiamat16",
			"Tiamat14", "Tiamat12", "Tiamat11", "Tiamat10", "Tiamat9"};

		private int basePadding = 20;
		private int baseInnerPadding = 10;

		public float SetScale = 1.0f;
		private float stepScale = 1.0f;

		private Drawable highlight = new Drawable("RadialGlowNineTile");

		private float glowOffsetX = -2;
		private float glowOffsetY = 5f;

		private Hero hero;
		private List<UpgradeDef> upgrades;
		/// <summary>
		/// levelUpAmount is the concrete count resolved by SetButtonStatesAndLevelUpText and spent
		/// by LevelUp.
		/// </summary>
		private int levelUpAmount;
		/// <summary>
		/// selectedLevelUpAmount is the bottom bar's choice, which may be the LEVEL_TO_UPGRADE
		/// sentinel.
		/// </summary>
		private int selectedLevelUpAmount;

		private CrusadersGameController controller;

		private bool eventsInited = false;
		private SimpleTween scaleTween = new SimpleTween();

		private Drawable test = new Drawable();

		public ConsoleSelectedHeroDisplay(CrusadersGameController controller)
		{
			this.controller = controller;

			addChild(background);
			addChild(heroPortrait);
			addChild(heroName);
			selectButton.Init(new ConsoleButtonData(GamepadButton.Select, "$Details", "Tiamat18", 18));
			addChild(selectButton);
			addChild(levelBar);
			consolePurchaseButton.Init(new ConsoleButtonData(GamepadButton.X, "$Level Up", "Tiamat26", embedHeight));
			addChild(consolePurchaseButton);

			background.NineRect = Drawable.DefaultNineRect;
			highlight.NineRect = Drawable.DefaultNineRect;
		}

		public void Init(Hero hero)
		{
			this.hero = hero;
			this.upgrades = hero.GetNextUpgrades();

			// Init can run again for a new hero, so the guard keeps each handler subscribed only
			// once.
			if(!eventsInited)
			{
				controller.ActiveCampaignData.EventDispatcher.HeroLevelAmount += HeroLevelAmountEvent;
				controller.ActiveCampaignData.EventDispatcher.GoldChanged += GoldChangedEvent;
				controller.ActiveCampaignData.EventDispatcher.HeroLeveled += HeroLeveledEvent;
				controller.ActiveCampaignData.EventDispatcher.HeroUpgradeAdded += HeroUpgradeAddedEvent;
				eventsInited = true;
			}

			// Green while not benched, white when benched.
			background.Tint = this.hero.Benched ? Color.white : Color.green;
			highlight.Tint = this.hero.Benched ? Color.white : Color.green;

			heroPortrait.SetGraphicByID(hero.HeroPortraitGraphic);

			heroName.SetText(hero.Def.Name, "Tiamat26", "center");

			// Sets the starting value; later changes arrive through HeroLevelAmountEvent.
			selectedLevelUpAmount = controller.GameScreen.UIController.BottomBar.LevelUpAmount;
			// Instant, so binding a different hero jumps the bar to the new progress instead of
			// animating it.
			SetLevelBar(true);
			SetButtonStatesAndLevelUpText(controller.ActiveCampaignData.Gold);
		}

		public void Layout(int width, int height)
		{
			// Only width sets the scale; height has no effect.
			SetScale = (float)width / BaseWidth;
			Layout();
		}

		public void Layout()
		{
			float scale = SetScale * stepScale;

			float padding = basePadding * scale;
			float innerPadding = baseInnerPadding * scale;

			background.Width = BaseWidth * scale;
			background.Height = BaseHeight * scale;
			// Centred on both axes. With stepScale 1.2 and SetScale 1, X is -68 and Y is -18.4.
			background.X = (BaseWidth * SetScale - BaseWidth * scale) / 2f;
			background.Y = (BaseHeight * SetScale - BaseHeight * scale) / 2f;

			highlight.Width = background.Width + 40;
			highlight.Height = background.Height + 40;
			highlight.X = background.X + (background.Width - highlight.Width) / 2f;
			highlight.Y = background.Y + (background.Height - highlight.Height) / 2f;
			highlight.X += glowOffsetX * scale;
			highlight.Y += glowOffsetY * scale;

			int heroPortraitHeight = (int)(BaseHeight * scale - 2 * padding);
			heroPortrait.SetHeight(heroPortraitHeight, 4);
			heroPortrait.X = background.X + padding;
			heroPortrait.Y = background.Y + padding;

			// The design width minus a square portrait of side 184 - 40 and three paddings: 680 -
			// 144 - 60 = 476.
			int textColumnWidth = (BaseWidth - (BaseHeight - 2 * basePadding) - 3 * basePadding);
			int requiredWidth = (int)(textColumnWidth * scale);
			int requiredHeight = (int)((BaseHeight - 2 * basePadding) * scale);

			heroName.TextAreaWidth = requiredWidth;
			// The name gets a quarter of the column height, which is 36 at scale 1.
			heroName.TextAreaHeight = requiredHeight / 4;

			// Setting the same text again makes the name fit the new area.
			heroName.SetText(heroName.GetText(), "Tiamat26", "center");

			heroName.X = heroPortrait.X + heroPortrait.Width + padding;
			heroName.Y = background.Y + padding;

			selectButton.ScaleX = selectButton.ScaleY = scale;
			// The Details prompt is right-aligned to the name area and centred on the name's text
			// height.
			selectButton.X = heroName.X + heroName.TextAreaWidth - selectButton.Width;
			selectButton.Y = heroName.Y + (heroName.TextHeight - selectButton.Height) / 2f;

			// The bar is laid out at base size and then scaled as a whole, so it gets textColumnWidth
			// rather than requiredWidth.
			levelBar.Layout(textColumnWidth, 36);
			levelBar.ScaleX = levelBar.ScaleY = scale;
			levelBar.X = heroName.X;
			levelBar.Y = heroName.Y + heroName.TextHeight + innerPadding;

			purchaseButton.SetWidth(requiredWidth);
			// The purchase area takes whatever column height the name, the bar and the two inner
			// paddings leave.
			purchaseButton.SetHeight((int)(requiredHeight - heroName.TextHeight - levelBar.Height - 2 * innerPadding));
			purchaseButton.X = heroName.X;
			purchaseButton.Y = levelBar.Y + levelBar.Height + innerPadding;

			// Centres the console prompt inside the purchase area.
			consolePurchaseButton.X = purchaseButton.X + (purchaseButton.Width - consolePurchaseButton.Width) / 2f;
			consolePurchaseButton.Y = purchaseButton.Y + (purchaseButton.Height - consolePurchaseButton.Height) / 2f;
		}

		public void LevelUp()
		{	
			// An unrecruited hero is recruited with one level. If the next upgrade's required
			// level has already been reached, upgrades are added for that range; for example,
			// required 25 at level 27 passes 25 and 3. Otherwise the hero levels by levelUpAmount.
			if(hero.Level == 0)
			{
				hero.BulkLevelUp(1, true, true);
			}
			else if(upgrades.Count > 0 && upgrades[0].RequiredLevel <= hero.Level)
			{
				hero.AddUpgradesInLevelRange(upgrades[0].RequiredLevel, hero.Level - upgrades[0].RequiredLevel + 1);
			}
			else
			{
				// levelUpAmount is whatever the last SetButtonStatesAndLevelUpText call resolved,
				// so that call must have run since the amount or the upgrades changed.
				hero.BulkLevelUp(levelUpAmount, true, true);
			}
		}

		public void Update(float timeElapsed)
		{
			levelBar.Update(timeElapsed);
		}

		private void SetLevelBar(bool instant)
		{
			levelBar.OverrideText("Lvl " + hero.Level, "Tiamat18");

			if(upgrades.Count == 0)
			{
				// With no upgrades left the bar is shown full.
				levelBar.UpdateBar(1, false);
				return;
			}

			Pair<int, int> progress = hero.GetProgressToNextUpgrade();
			// The bar shows the fraction of progress to the next upgrade; for example, a pair of 3
			// and 10 fills it to 0.3. It animates unless instant is set.
			float value = (float)progress.First / (float)progress.Second;

			levelBar.UpdateBar(value, !instant);
		}

		private void SetButtonStatesAndLevelUpText(double gold)
		{
			if(hero == null)
			{
				return;
			}

			double levelCost = 0;
			string levelUpText = string.Empty;

			// recruit
			if(hero.Level == 0)
			{
				levelCost = hero.LevelCost;
				levelUpText = "$Recruit for [DPSBar_Coin] {" + Utils.FormatBigNumber(levelCost) + "}";
			}
			// special cases
			else if(upgrades.Count > 0 && upgrades[0].RequiredLevel <= hero.Level)
			{
				levelUpText = "$Choose Specilization";
			}
			else
			{
				bool toUpgrade = false;
				// The sentinel becomes the level gap to the next upgrade: level 23 with the
				// upgrade at 25 gives 2, shown as "to Upg (+2)". No remaining upgrades gives 0.
				if(selectedLevelUpAmount == BottomBar.LEVEL_TO_UPGRADE)
				{
					toUpgrade = true;
					if(upgrades.Count == 0)
					{
						levelUpAmount = 0;
					}
					else
					{
						levelUpAmount = hero.Level == 0 ? 1 : upgrades[0].RequiredLevel - hero.Level;
					}
				}
				else
				{
					levelUpAmount = selectedLevelUpAmount;					
				}

				levelCost = hero.FutureLevelCost(levelUpAmount);
				levelUpText = "$Level " + (toUpgrade ? "to Upg (+" + levelUpAmount + ") " : "+" + levelUpAmount)
					           + " for [DPSBar_Coin] {" + Utils.FormatBigNumber(levelCost) + "}";
			}

			// Enabled when gold covers the cost. The colour turns yellow when enabled and red
			// otherwise.
			bool enabled = gold >= levelCost;

			ConsoleButtonData buttonData = new ConsoleButtonData(GamepadButton.X, levelUpText, "Tiamat26", 52, enabled ? Color.yellow : Color.red);
			purchaseButton.Enabled = enabled;

			buttonData.Enabled = enabled;

			consolePurchaseButton.Init(buttonData);
			// The prompt's width depends on its text, so X is re-centred after each Init.
			consolePurchaseButton.X = purchaseButton.X + (purchaseButton.Width - consolePurchaseButton.Width) / 2f;
		}

		// EVENT LISTENERS ==========================
		private void GoldChangedEvent(ActiveCampaignData e, double amount)
		{
			// Uses the gold carried on the event's campaign data.
			SetButtonStatesAndLevelUpText(e.Gold);
		}

		private void HeroLevelAmountEvent(ActiveCampaignData e, int amount)
		{
			// Stores the new bottom bar choice before re-resolving the amount and the price.
			this.selectedLevelUpAmount = amount;
			SetButtonStatesAndLevelUpText(e.Gold);
		}

		private void HeroLeveledEvent(ActiveCampaignData e, Hero hero)
		{
			// Ignores level-ups of other heroes. For this hero the bar animates, since instant is
			// false.
			if(this.hero != hero)
			{
				return;
			}
			SetLevelBar(false);
			SetButtonStatesAndLevelUpText(controller.ActiveCampaignData.Gold);
		}

		private void HeroUpgradeAddedEvent(ActiveCampaignData e, Hero hero, UpgradeDef upgradeDef)
		{
			if(hero != this.hero)
			{
				return;
			}
			// The upgrade list is re-read so the next upgrade and the prompt's branch reflect the
			// upgrade just added.
			upgrades = hero.GetNextUpgrades();
			SetButtonStatesAndLevelUpText(controller.ActiveCampaignData.Gold);
		}
		// ============================================

		public void ChangeMode(bool inCardMode)
		{
			// Entering card mode tweens from 1 to MaxScale over 0.15. Leaving it tweens from the
			// current step back to 1, so an unfinished grow shrinks from wherever it had reached.
			scaleTween.Init(ScaleStep, SimpleTween.EaseLinear, inCardMode ? 1.0f : stepScale,
				inCardMode ? MaxScale : 1.0f, 0.15f, false);

			if(inCardMode)
			{
				// The glow is inserted at index 0, before the background in child order.
				addChildAt(highlight, 0);
			}
			else
			{
				removeChild(highlight);
			}
		}

		private void ScaleStep(float scale)
		{
			// The tween calls this on each step, and Layout redraws the box at the new multiplier.
			stepScale = scale;
			Layout();
		}
	}
}
