/*
 * Keeps one instance of each game dialog and opens them on a shared dialog layer. A dialog is
 * built only on the first call that shows it. Assigning DialogLayer drops every cached dialog, so
 * the next call builds it again on the new layer. The message boxes are built new on each call and
 * are not cached. The one coloured tooltip is built once and added on top of the layer each time
 * it is shown.
 */
using System;
using CrusadersGame.Dialogs.BlessingsStore;
using CrusadersGame.Dialogs.Inventory;
using CrusadersGame.Dialogs.News;
using CrusadersGame.Dialogs.OpenChest;
using CrusadersGame.Dialogs.Shop;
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
        private HeroInfoPanelDialog heroInfoPanel;
        private OpenChestDialog openChest;
        private ShopDialog shop;
        private InventoryItemSelectDialog itemSelect;
        private ColoredGameToolTip toolTip;
        private ChangelogDialog changelog;

        /// <summary>
        /// A single shared instance; DialogLayer must be assigned before any Show method is called,
        /// because every dialog is built on dialogLayer.
        /// </summary>
        public static GameDialogs Instance { get; } = new GameDialogs();

        /// <summary>The layer the dialogs open on; a new layer (a new screen) builds them anew.</summary>
        internal Drawable DialogLayer
        {
            get { return dialogLayer; }
            set
            {
                // Only the references are cleared here. The next Show call builds a fresh dialog
                // on the new layer through the ?? in that method.
                dialogLayer = value;
                mainMenu = null;
                blessingsStore = null;
                inventory = null;
                news = null;
                newsletter = null;
                credits = null;
                settings = null;
                heroInfoPanel = null;
                openChest = null;
                shop = null;
                itemSelect = null;
                toolTip = null;
                changelog = null;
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
            // Unlike the others, the settings dialog is passed the controller through Init on
            // every call, before Show.
            settings = settings ?? new SettingsDialog(dialogLayer);
            settings.Init(controller);
            settings.Show();
        }

        public void ShowHeroInfoPanelDialog(Hero hero, CrusadersGameController controller, int x, int y)
        {
            (heroInfoPanel = heroInfoPanel ?? new HeroInfoPanelDialog(dialogLayer)).Show(hero, x, y);
        }

        /// <summary>The game's Yes/No box on the dialog layer; onResult(true) on OK.</summary>
        public void ShowPrettyMessageBox(string text, string okText, string cancelText, Action<bool> onResult)
        {
            // A new box is built on every call and nothing keeps it after it is shown.
            new PrettyMessageBox(dialogLayer, text, okText, cancelText, onResult).ShowDialog();
        }

        /// <summary>A blessing's spend warning with a "Don't show again" toggle, told at once of each change.</summary>
        public void ShowResetUpgradeWarningMessage(string text, Action<bool> onResult, Action<bool> onDontShowAgainToggled)
        {
            // The same box with fixed Yes and No texts. Passing onDontShowAgainToggled adds the
            // toggle, which reports each change at once.
            new PrettyMessageBox(dialogLayer, text, "Yes", "No", onResult, onDontShowAgainToggled).ShowDialog();
        }
        /// <summary>Opens the chest dialog empty; the caller opens chests in it (OpenLoot).</summary>
        public OpenChestDialog ShowOpenChestDialog(CrusadersGameController controller, Action onClose)
        {
            (openChest = openChest ?? new OpenChestDialog(dialogLayer)).Show(onClose);
            // The cached dialog is returned so the caller can open chests in it.
            return openChest;
        }

        public void ShowShopDialog(ActiveCampaignData campaign, CrusadersGameController controller, Action onClose)
        {
            (shop = shop ?? new ShopDialog(dialogLayer)).Show(onClose);
        }

        /// <summary>The amount picker, centred on (x, y).</summary>
        public void ShowInventoryItemSelectDialog(InventoryItemData item, int x, int y, Action<int> onConfirm)
        {
            (itemSelect = itemSelect ?? new InventoryItemSelectDialog(dialogLayer)).Show(item, x, y, onConfirm);
        }

        /// <summary>Shows the one tooltip on top of the dialog layer.</summary>
        public void ShowColoredToolTip(ToolTipData data, int x, int y, ColoredGameToolTip.Position position)
        {
            // The tooltip is built without the dialog layer and only added to it below.
            toolTip = toolTip ?? new ColoredGameToolTip();
            toolTip.Show(data, x, y, position);
            // The tooltip is added again on every Show, after Show has filled it.
            dialogLayer.addChild(toolTip);
        }

        public void HideColoredToolTip()
        {
            // Before the first ShowColoredToolTip there is no tooltip, so this does nothing.
            if (toolTip != null)
            {
                // The tooltip is only taken off its parent. It stays cached and the next Show
                // reuses it.
                toolTip.RemoveFromParent();
            }
        }
        public void ShowChangelogDialog(UserData userData)
        {
            (changelog = changelog ?? new ChangelogDialog(dialogLayer)).Show();
        }
    }
}
