using System;
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public class ConsoleClickDamageBox : Drawable
    {
        public ConsoleClickDamageBox(CrusadersGameController gameController) { }
        public int BaseWidth { get; private set; }
        public int BaseHeight { get; private set; }
        public int LevelUpAmount { get; private set; }
        public void Init(ActiveCampaignData data, double gold) { throw new NotImplementedException(); }
        public void AttachChangeListener(ActiveCampaignData data) { throw new NotImplementedException(); }
        public void HeroLevelAmountEvent(ActiveCampaignData data, int amount) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
