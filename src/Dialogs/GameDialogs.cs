using System;
using CrusadersGame.Dialogs.BlessingsStore;
using CrusadersGame.Dialogs.Inventory;
using CrusadersGame.Dialogs.News;
using CrusadersGame.Dialogs.OpenChest;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.UIComponents;
using CrusadersGame.User;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs
{
    /// <summary>Builds the game's dialogs, each once on the dialog layer, and opens them.</summary>
    public class GameDialogs
    {
        private Drawable dialogLayer;
        private MainMenuDialog mainMenu;
        private BlessingsStoreDialog blessingsStore;
        private InventoryDialog inventory;
        private NewsDialog news;
        private NewsletterDialog newsletter;
        private CreditsDialog credits;
        private SettingsDialog settings;

        public static GameDialogs Instance { get; } = new GameDialogs();

        /// <summary>The layer the dialogs open on; a new layer (a new screen) builds them anew.</summary>
        internal Drawable DialogLayer
        {
            get { return dialogLayer; }
            set
            {
                dialogLayer = value;
                mainMenu = null;
                blessingsStore = null;
                inventory = null;
                news = null;
                newsletter = null;
                credits = null;
                settings = null;
            }
        }

        public void ShowMainMenuDialog(CrusadersGameController controller)
        {
            (mainMenu = mainMenu ?? new MainMenuDialog(dialogLayer)).Show(controller);
        }

        internal void ShowBlessingsStoreDialog(CrusadersGameController controller)
        {
            (blessingsStore = blessingsStore ?? new BlessingsStoreDialog(dialogLayer)).Show(controller);
        }

        internal void ShowInventoryDialog(CrusadersGameController controller)
        {
            (inventory = inventory ?? new InventoryDialog(dialogLayer)).Show(controller);
        }

        internal void ShowNewsDialog(UserData userData)
        {
            (news = news ?? new NewsDialog(dialogLayer)).Show(userData);
        }

        internal void ShowNewsletterDialog()
        {
            (newsletter = newsletter ?? new NewsletterDialog(dialogLayer)).Show();
        }

        internal void ShowCreditsDialog()
        {
            (credits = credits ?? new CreditsDialog(dialogLayer)).Show();
        }

        internal void ShowSettingsDialog(CrusadersGameController controller)
        {
            settings = settings ?? new SettingsDialog(dialogLayer);
            settings.Init(controller);
            settings.Show();
        }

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
