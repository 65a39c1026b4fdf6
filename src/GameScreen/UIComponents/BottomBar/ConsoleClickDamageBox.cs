/*
 * Shows the click damage and an X prompt to buy click levels, whose price and color depend on
 * gold. Init rebuilds all three texts from the campaign data. It runs again on every GoldChanged
 * event after AttachChangeListener, and whenever the bar's level amount changes. Layout scales
 * everything against a base width of 660.
 */
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    /// <summary>The click damage, and the price of the click levels that X buys in attack mode.</summary>
    public class ConsoleClickDamageBox : Drawable
    {
        private readonly Drawable background = new Drawable("ContainerBox1");
        private readonly Drawable title = new Drawable();
        private readonly Drawable damage = new Drawable();
        private readonly ConsoleButton buyButton = new ConsoleButton();
        /// <summary>
        /// This holds the raw amount from the bar. Zero or a negative value is raised to 1 by
        /// LevelUpAmount.
        /// </summary>
        private int levelUpAmount = 1;

        public ConsoleClickDamageBox(CrusadersGameController gameController)
        {
            BaseWidth = 660;
            BaseHeight = 200;
            background.NineRect = Drawable.DefaultNineRect;
            addChild(background);
            addChild(title);
            addChild(damage);
            addChild(buyButton);
        }

        public int BaseWidth { get; private set; }
        public int BaseHeight { get; private set; }

        /// <summary>Click levels bought per press: the bar's amount, at least one.</summary>
        public int LevelUpAmount { get { return System.Math.Max(1, levelUpAmount); } }

        public void Init(ActiveCampaignData data, double gold)
        {
            title.SetText("Click Damage", "Tiamat20", "center");
            damage.SetText(Utils.FormatBigNumber(data.ClickDamage), "Tiamat36", "center");
            // This is the price of LevelUpAmount levels, taken from the campaign data.
            double cost = data.ClickLevelsCost(LevelUpAmount);
            // With too little gold, the prompt turns red and is disabled. For example, gold 90
            // against a cost of 100 gives red.
            bool enough = gold >= cost;
            var buttonData = new ConsoleButtonData(GamepadButton.X, "$Buy +" + LevelUpAmount + " for [DPSBar_Coin] {" + Utils.FormatBigNumber(cost) + "}", "Tiamat20", 32, enough ? Color.yellow : Color.red);
            buttonData.Enabled = enough;
            buyButton.Init(buttonData);
        }

        /// <summary>Keeps the box current as the gold changes (safe to call again).</summary>
        public void AttachChangeListener(ActiveCampaignData data)
        {
            // The handler is removed before it is added, so repeat calls leave one subscription
            // and Init runs once per gold change.
            data.EventDispatcher.GoldChanged -= GoldChanged;
            data.EventDispatcher.GoldChanged += GoldChanged;
        }

        public void HeroLevelAmountEvent(ActiveCampaignData data, int amount)
        {
            levelUpAmount = amount;
            // The event brings no gold, so the current gold is read from the data.
            Init(data, data.Gold);
        }

        public void Layout(int width, int height)
        {
            float scale = (float)width / BaseWidth;
            background.Width = width;
            background.Height = height;
            title.TextAreaWidth = damage.TextAreaWidth = width;
            title.Y = 20 * scale;
            // The damage text sits below the title's measured text height, plus a 10-unit gap at
            // scale.
            damage.Y = title.Y + title.TextHeight + 10 * scale;
            buyButton.ScaleX = buyButton.ScaleY = scale;
            buyButton.X = (width - buyButton.Width) / 2f;
            // The button is centered horizontally and kept 20 scaled units above the bottom edge.
            buyButton.Y = height - buyButton.Height - 20 * scale;
        }

        private void GoldChanged(ActiveCampaignData data, double gold)
        {
            Init(data, gold);
        }
    }
}
