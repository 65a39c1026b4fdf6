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
        public int ReqParentWidth { get; set; }
        public int ReqParentHeight { get; set; }
        public void Init(ActiveCampaignData campaign) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
