using System;
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.Settings
{
    public class SettingsPanel : Drawable
    {
        public SettingsPanel(CrusadersGameController controller) { }
        public Action OnHide;
        public event Action OnDialogShown;
        public int ReqParentWidth { get; private set; }
        public int ReqParentHeight { get; private set; }
        public void Init(ActiveCampaignData campaign) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
