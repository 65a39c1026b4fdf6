using System;
using CrusadersGame.Dialogs.Inventory;
using CrusadersGame.Dialogs.OpenChest;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.UIComponents;
using CrusadersGame.User;

namespace CrusadersGame.Dialogs
{
    public class GameDialogs
    {
        public static GameDialogs Instance { get; } = new GameDialogs();
        public void ShowMainMenuDialog(CrusadersGameController controller) { throw new NotImplementedException(); }
        public void ShowHeroInfoPanelDialog(Hero hero, CrusadersGameController controller, int x, int y) { throw new NotImplementedException(); }
        public void ShowPrettyMessageBox(string text, string okText, string cancelText, Action<bool> onResult) { throw new NotImplementedException(); }
        public void ShowResetUpgradeWarningMessage(string text, Action<bool> onResult, Action<bool> onDontShowAgainToggled) { throw new NotImplementedException(); }
        public OpenChestDialog ShowOpenChestDialog(CrusadersGameController controller, Action onClose) { throw new NotImplementedException(); }
        public void ShowShopDialog(ActiveCampaignData campaign, CrusadersGameController controller, Action onClose) { throw new NotImplementedException(); }
        public void ShowInventoryItemSelectDialog(InventoryItemData item, int x, int y, Action<int> onConfirm) { throw new NotImplementedException(); }
        public void ShowColoredToolTip(ToolTipData data, int x, int y, ColoredGameToolTip.Position position) { throw new NotImplementedException(); }
        public void HideColoredToolTip() { throw new NotImplementedException(); }
        public void ShowChangelogDialog(UserData userData) { throw new NotImplementedException(); }
    }
}
