/*
 * Builds the console hero strip: twelve overlapping hero cards, with the selected hero's larger
 * detail box placed over its slot. ConsoleHeroCardsDisplay.Init gathers seated heroes, binds one
 * to each card and orders the children around the selection, keeping the detail box last. Layout
 * sizes and overlaps the cards so that the row plus the enlarged slot fit the given width. Each
 * ConsoleHeroCard listens to campaign events: it shows a level-up icon when gold covers the bottom
 * bar's chosen amount and tints itself by bench state. Cards also serve as gamepad elements, and
 * Select on a card opens its hero info dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;
using CrusadersGame.Defs;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
	public class ConsoleHeroCard : Drawable, IGamepadElement
	{
		public static readonly int BaseWidth = 160;
		public static readonly int BaseHeight = 184;
		private static int basePadding = 10;
		private int padding = basePadding;

		private CrusadersGameController controller;
		private Hero hero;
		private List<UpgradeDef> upgrades;

		/// <summary>
		/// SetScale is the card size given by the parent layout, and stepScale multiplies it.
		/// Layout keeps the background inside the SetScale box, so a step above 1 grows the card
		/// upward and outward.
		/// </summary>
		public float SetScale = 1.0f;
		private float stepScale = 1.0f;

		private bool selected = false;

		private Drawable highlight = new Drawable("RadialGlowNineTile");
		private Drawable background = new Drawable("ContainerBox1");
		private UniformScaledGraphic heroPortrait = new UniformScaledGraphic();
		private UniformScaledGraphic canLevelIndicator = new UniformScaledGraphic();

		private float glowOffsetX = -5;
		private float glowOffsetY = 2.6f;

		private bool indicatorOnRight = true;

		private bool eventsInited = false;

		private Drawable dragClip = new Drawable();

		private SimpleTween scaleTween = new SimpleTween();

		public ConsoleHeroCard(CrusadersGameController controller)
		{
			this.controller = controller;

			addChild(background);
			addChild(heroPortrait);

			background.NineRect = Drawable.DefaultNineRect;
			highlight.NineRect = new Rect(0.499f, 0.499f, 0.501f, 0.501f);

			canLevelIndicator.SetGraphicByName("ConsoleLevelUpIcon");
		}

		public Hero Hero { get { return hero; } }

		public void Init(Hero hero)
		{
			this.hero = hero;
			// HeroUpgradeCost reads the first entry to find how many levels remain until the next
			// upgrade.
			this.upgrades = hero.GetNextUpgrades();

			// Init runs again on every rebuild of the strip, so this guard keeps each handler
			// subscribed only once.
			if(!eventsInited)
			{
				controller.ActiveCampaignData.EventDispatcher.HeroLevelAmount += HeroLevelAmountEvent;
				controller.ActiveCampaignData.EventDispatcher.GoldChanged += GoldChangedEvent;
				controller.ActiveCampaignData.EventDispatcher.HeroLeveled += HeroLeveledEvent;
				controller.ActiveCampaignData.EventDispatcher.HeroSlotChanged += HeroSlotChangedEvent;
				eventsInited = true;
			}

			heroPortrait.SetGraphicByID(hero.HeroPortraitGraphic);
			// The full hero graphic is frozen on frame 0 and is only attached while Drag(true) is
			// in effect.
			dragClip.LoadFromGraphicID(hero.HeroGraphic, -1, -1);
			dragClip.SetSequence(0, 0, false);
			dragClip.gotoAndStop(0);
		}

		public void Layout()
		{
			float scale = SetScale * stepScale;

			padding = (int)(basePadding * scale);

			background.Width = BaseWidth * scale;
			background.Height = BaseHeight * scale;
			// The card is centred horizontally and anchored at the bottom. With SetScale 1 and
			// stepScale 1.2, the width is 192, X is -16 and Y is -36.8.
			background.X = (BaseWidth * SetScale - BaseWidth * scale) / 2f;
			background.Y = BaseHeight * SetScale - BaseHeight * scale;

			// The glow is 50 pixels larger than the background, centred on it, then nudged by the
			// scaled offsets.
			highlight.Width = background.Width + 50;
			highlight.Height = background.Height + 50;
			highlight.X = background.X + (background.Width - highlight.Width) / 2f;
			highlight.Y = background.Y + (background.Height - highlight.Height) / 2f;
			highlight.X += glowOffsetX * scale;
			highlight.Y += glowOffsetY * scale;

			// The portrait spans the card width minus padding on both sides.
			heroPortrait.SetWidth((int)(BaseWidth * scale - 2 * padding));
			heroPortrait.X = background.X + padding;
			heroPortrait.Y = background.Y + padding;

			canLevelIndicator.SetSize((int)(32 * scale), (int)(32 * scale));
			// The icon goes in a bottom corner; indicatorOnRight picks which one.
			canLevelIndicator.Y = background.Y + background.Height - padding - canLevelIndicator.Height;
			if(indicatorOnRight)
			{
				canLevelIndicator.X = background.X + background.Width - padding - canLevelIndicator.Width;
			}
			else
			{
				canLevelIndicator.X = background.X + padding;
			}

			// Centres the drag clip horizontally on the card.
			dragClip.X = BaseWidth * scale / 2f;
		}

		private void SetIndicator()
		{
			// The level amount is read from the bottom bar when this runs, not taken from the
			// event argument. The icon is attached only while gold covers the cost: for example,
			// gold 500 against a cost of 480 shows it, and 470 removes it.
			double gold = controller.ActiveCampaignData.Gold;
			int levelAmount = controller.GameScreen.UIController.BottomBar.LevelUpAmount;
			double cost = HeroUpgradeCost(levelAmount);
			if(gold >= cost)
			{
				addChild(canLevelIndicator);
			}
			else
			{
				removeChild(canLevelIndicator);
			}
		}

		public void SetIndicatorPosition(bool indicatorOnRight)
		{
			this.indicatorOnRight = indicatorOnRight;
			Layout();
		}

		// EVENT LISTENERS ==================================
		private void HeroLevelAmountEvent(ActiveCampaignData e, int levelAmount)
		{
			SetIndicator();
		}

		private void GoldChangedEvent(ActiveCampaignData e, double gold)
		{
			SetIndicator();
		}

		private void HeroLeveledEvent(ActiveCampaignData e, Hero data)
		{
			// The upgrade list is refreshed for this card's hero whenever any hero levels, because
			// the upgrade-sentinel cost depends on it.
			this.upgrades = hero.GetNextUpgrades();
		}

		private void HeroSlotChangedEvent(ActiveCampaignData e, Hero hero)
		{			
			// The tint uses this card's hero, not the event argument: green while not benched,
			// white when benched.
			background.Tint = this.hero.Benched ? Color.white : Color.green;
			highlight.Tint = this.hero.Benched ? Color.white : Color.green;
		}

		// ==================================
		private double HeroUpgradeCost(int levelAmount)
		{
			// An unrecruited hero costs LevelCost. Otherwise the LEVEL_TO_UPGRADE sentinel becomes
			// the number of levels to the next upgrade: level 23 with the next upgrade at 25 gives
			// 2, and no remaining upgrades gives 0. Any other amount is priced as it is.
			double levelCost = 0;
			if(hero.Level == 0)
			{
				levelCost = hero.LevelCost;
			}
			else
			{
				if(levelAmount == BottomBar.LEVEL_TO_UPGRADE)
				{
					if(upgrades.Count == 0)
					{
						levelAmount = 0;
					}
					else
					{
						levelAmount = hero.Level == 0 ? 1 : upgrades[0].RequiredLevel - hero.Level;
					}
				}
				levelCost = hero.FutureLevelCost(levelAmount);
			}

			return levelCost;
		}

		public void Drag(bool dragging)
		{
			if(dragging)
			{
				addChild(dragClip);
			}
			else
			{
				removeChild(dragClip);
			}
		}

		// IGAMEPADELEMENT IMPLEMENTATION =========================
		public bool OnGamepadSelectionChanged(bool wasSelected)
		{
			// Stores the selection flag and reports the change as handled.
			selected = wasSelected;

			return true;
		}

		private void ScaleStep(float scale)
		{
			stepScale = scale;
			Layout();
		}

		public bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode)
		{
			if(button == GamepadButton.Select)
			{
				// Opens the dialog centred on screen. Every button, including Select, returns
				// false.
				Dialogs.GameDialogs.Instance.ShowHeroInfoPanelDialog(hero, controller, GameSettings.ScreenWidth / 2, GameSettings.ScreenHeight / 2);
			}
			return false;
		}

		public bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
		{
			return false;
		}
	}

	public class ConsoleHeroCardsDisplay : Drawable
	{
		/// <summary>
		/// The full design width minus the side unsafe margins.
		/// </summary>
		public static readonly int BaseWidth = 1920 - 2 * GameSettings.UnsafeSpaceSide;
		public static readonly int BaseHeight = 184;

		private CrusadersGameController controller;

		private ConsoleSelectedHeroDisplay heroBox;
		private List<Hero> heroes = new List<Hero>();
		private Hero selectedHero;
		/// <summary>
		/// The count is fixed at twelve. Init binds heroes[i] to card i, so at least twelve seated
		/// heroes are needed.
		/// </summary>
		private ConsoleHeroCard[] heroCards = new ConsoleHeroCard[12];

		private Dictionary<int, List<Hero>> seatIdHeroes;

		private int padding = 10;

		public ConsoleHeroCardsDisplay(CrusadersGameController controller)
		{
			heroBox = new ConsoleSelectedHeroDisplay(controller);

			this.controller = controller;

			for(int i = 0; i < heroCards.Length; i++)
			{
				heroCards[i] = new ConsoleHeroCard(controller);
			}
		}

		public void Init(Hero selectedHero)
		{
			heroBox.Init(selectedHero);

			this.seatIdHeroes = controller.ActiveCampaignData.HeroHandler.HeroesBySeatID;

			// The list is rebuilt from seated heroes only, going seat key by seat key in the
			// dictionary's enumeration order. This order is the card order that ShiftCard, Drag
			// and GetDefaultGamepadElement index into.
			heroes.Clear();
			foreach(int key in seatIdHeroes.Keys)
			{
				foreach(Hero hero in seatIdHeroes[key])
				{
					if(hero.InSeat)
					{
						heroes.Add(hero);
					}
				}
			}

			this.selectedHero = selectedHero;

			for(int i = 0; i < heroCards.Length; i++)
			{
				heroCards[i].Init(heroes[i]);
			}

			// All cards are detached and then re-added, so the child order below is rebuilt from
			// scratch on each Init.
			foreach(var heroCard in heroCards)
			{
				removeChild(heroCard);
			}

			// selectedHero must be among the seated heroes. Otherwise IndexOf gives -1, and the
			// second loop would reach index -1.
			int selectedIndex = heroes.IndexOf(selectedHero);
			// Cards left of the selection are added in ascending order and the rest from the right
			// end down to the selection. Each card therefore follows its outer neighbour in child
			// order. The icon goes on each card's outer side, and the selected card keeps it on
			// the right.
			for(int i = 0; i < selectedIndex; i++)
			{
				addChild(heroCards[i]);
				heroCards[i].SetIndicatorPosition(false);
			}
			for(int i = heroCards.Length - 1; i >= selectedIndex; i--)
			{
				addChild(heroCards[i]);
				heroCards[i].SetIndicatorPosition(true);
			}

			// Re-adding the detail box makes it follow every card in child order.
			removeChild(heroBox);
			addChild(heroBox);
		}

		public ConsoleHeroCard ShiftCard(int direction)
		{
			int selectedIndex = heroes.IndexOf(selectedHero);
			// The index is clamped to the list: selected 0 with direction -1 stays 0, and selected
			// 11 with direction +1 stays 11 when there are twelve heroes.
			int index = Math.Max(0, Math.Min(selectedIndex + direction, heroes.Count() - 1));

			return heroCards[index];
		}

		public void LevelUp()
		{	
			heroBox.LevelUp();
		}

		public void Layout(int width, int height)
		{
			float scale = (float)width / BaseWidth;

			heroBox.Layout((int)(ConsoleSelectedHeroDisplay.BaseWidth * scale), (int)(ConsoleSelectedHeroDisplay.BaseHeight * scale));

			int cardWidth = (int)(ConsoleHeroCard.BaseWidth * scale);
			int cardSelectedWidth = (int)(ConsoleSelectedHeroDisplay.BaseWidth * scale);
			// Reserves the detail box's fully enlarged width. At scale 1: cardWidth 160,
			// cardSelectedWidth 680, maxWidth 816, totalWidth 816 + 11 × 160 = 2576.
			int maxWidth = (int)(cardSelectedWidth * ConsoleSelectedHeroDisplay.MaxScale);
			int totalWidth = maxWidth + (heroCards.Length - 1) * cardWidth;
			// The excess is spread as overlap between the eleven gaps. Taking width 1800 at scale
			// 1: dWidth = 776 / 11 = 70, so each card advances 90.
			int dWidth = (totalWidth - width) / (heroCards.Length - 1);
			int stepWidth = cardWidth - dWidth;
			// Centres the unscaled box in its slot: (816 - 680) / 2 = 68. As the box grows to
			// MaxScale it expands about its centre and fills the slot.
			int selectedNudge = (int)((maxWidth - cardSelectedWidth) / 2f);
			int cardX = 0;
			for(int i = 0; i < heroCards.Length; i++)
			{
				if(heroCards[i].Hero == selectedHero)
				{
					cardX += selectedNudge;
				}
				// Every card, including the selected one, is laid out at normal size. The detail
				// box is positioned over the selected card.
				heroCards[i].SetScale = (float)cardWidth / ConsoleHeroCard.BaseWidth;
				heroCards[i].Layout();
				heroCards[i].X = cardX;
				if(heroCards[i].Hero == selectedHero)
				{
					// Gives the detail box the selected card's nudged X.
					heroBox.X = heroCards[i].X;
					// Undoes the nudge and moves past the whole enlarged slot.
					cardX += -selectedNudge + maxWidth;
				}
				else
				{
					cardX += stepWidth;
				}
			}
		}

		public void Update(float timeElapsed)
		{
			heroBox.Update(timeElapsed);
		}

		public void Drag(bool dragging)
		{
			// Shows the drag clip on the selected hero's card.
			heroCards[heroes.IndexOf(selectedHero)].Drag(dragging);
		}

		public IGamepadElement[] GetAllGamepadElements()
		{
			// Returns the card array itself as the gamepad element list.
			return heroCards;
		}

		public IGamepadElement GetDefaultGamepadElement()
		{
			return heroCards[heroes.IndexOf(selectedHero)];
		}

		public void ChangeMode(bool inCardMode)
		{
			heroBox.ChangeMode(inCardMode);
		}
	}
}
