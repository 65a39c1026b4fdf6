using System.Globalization;
using System.Linq;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen.UIComponents;
using CrusadersGame.GameScreen.UIComponents.BottomBar;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>
    /// The main screen's UI on the UI layer: the campaign's gold at the top, the messages of a DPS
    /// or spell damage change in the middle, and the bottom bar.
    /// </summary>
    public class UIController
    {
        private readonly CrusadersGameController controller;
        private readonly Drawable uiLayer;
        private readonly Drawable goldText = new Drawable();
        private readonly Drawable bossPowerupText = new Drawable();
        private readonly ConsoleDPSMessage dpsMessage = new ConsoleDPSMessage();
        private readonly ConsoleSpellDamageMessage spellDamageMessage = new ConsoleSpellDamageMessage();

        public UIController(CrusadersGameController controller, Drawable uiLayer)
        {
            this.controller = controller;
            this.uiLayer = uiLayer;
            BottomBar = new BottomBar(controller);
            uiLayer.addChild(goldText);
            uiLayer.addChild(dpsMessage);
            uiLayer.addChild(spellDamageMessage);
            uiLayer.addChild(BottomBar);
            goldText.X = GameSettings.UnsafeSpaceSide;
            goldText.Y = GameSettings.UnsafeSpaceEnd;
            dpsMessage.Y = GameSettings.ScreenHeight / 4;
            spellDamageMessage.Y = dpsMessage.Y + 50;
        }

        public CrusadersGame.GameScreen.UIComponents.BottomBar.BottomBar BottomBar { get; private set; }

        /// <summary>Shows (or updates) the power-up banner across the top of the UI layer.</summary>
        public void ShowBossPowerupPopup(bool isBoss, float powerMultiplier)
        {
            string who = isBoss ? "Boss" : "Monster";
            bossPowerupText.SetText(who + " powered up! x" + powerMultiplier.ToString("0.##", CultureInfo.InvariantCulture), "Tiamat26", "center");
            bossPowerupText.TextAreaWidth = GameSettings.ScreenWidth;
            bossPowerupText.Y = goldText.Y + 40;
            uiLayer.addChild(bossPowerupText);
        }

        public void HideBossPowerupPopup()
        {
            bossPowerupText.RemoveFromParent();
        }

        /// <summary>
        /// Fills the bottom bar's panels with the campaign, and joins the messages to its changes: a
        /// level, an upgrade or a seat change is the player's DPS change; a hero going down or up,
        /// or an effect on the heroes' DPS, is not.
        /// </summary>
        internal void Init()
        {
            ActiveCampaignData campaign = controller.ActiveCampaignData;
            BottomBar.Init();
            // The cards learn which heroes the campaign starts with seated (before the DPS message listens).
            foreach (Hero hero in campaign.HeroHandler.Heroes.Where(hero => !hero.Benched))
            {
                campaign.EventDispatcher.FireHeroSlotChanged(campaign, hero);
            }
            // And the gold it starts with (the gold line and the cards' can-level icons).
            campaign.EventDispatcher.GoldChanged += ShowGold;
            campaign.EventDispatcher.FireGoldChanged(campaign, campaign.Gold);
            dpsMessage.Init(campaign);
            spellDamageMessage.Init(campaign);
            campaign.EventDispatcher.HeroLeveled += (data, hero) => PlayerChangedDPS(data);
            campaign.EventDispatcher.HeroUpgradeAdded += (data, hero, upgrade) => PlayerChangedDPS(data);
            campaign.EventDispatcher.HeroSlotChanged += (data, hero) => PlayerChangedDPS(data);
            campaign.EventDispatcher.DPSChanged += dpsMessage.DPSChanged;
            // Each hero's keys hear the hero's own effects and the campaign's.
            foreach (Hero hero in campaign.HeroHandler.Heroes)
            {
                hero.EffectKeys.AddCallback("hero_dps_mod", (type, key, collection) => dpsMessage.DPSChanged(campaign));
            }
            campaign.EventDispatcher.ClickDamageChanged += spellDamageMessage.SpellDamageChanged;
        }

        private void PlayerChangedDPS(ActiveCampaignData campaign)
        {
            dpsMessage.UserActionEvent(campaign);
            dpsMessage.DPSChanged(campaign);
        }

        private void ShowGold(ActiveCampaignData campaign, double gold)
        {
            goldText.SetText("Gold: " + Utils.FormatBigNumber(gold), "Tiamat36");
        }
    }
}
