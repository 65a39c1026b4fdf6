/*
 * Wraps one settings panel in a dialog that sizes itself to the panel and closes when the panel
 * asks to hide or opens another dialog. Init must run before Show, Layout or ResolutionChanged,
 * because those use the panel that Init creates. Showing and hiding pause and resume an active
 * tutorial. On console builds, an A-button select hint menu is added along the bottom edge.
 */
using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Dialogs;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs
{
    internal class SettingsDialog : Dialog
    {
        Settings.SettingsPanel settingsPanel;
        private CrusadersGameController gameController;

        public SettingsDialog(Drawable parentClip)
            : base(parentClip)
        {
            ClickBackgroundToClose = true;
			if (GameSettings.IsConsole)
			{
				ConsoleButtonData[] newBottomCMData = { GetCMBData(GamepadButton.A, "$Select") };
				SetBottomContextMenu(newBottomCMData, true, true);
				this.addChild(bottomContextMenu);
			}
        }

        void OnCloseButtonClicked()
        {
            Hide();
        }

        /// <summary>
        /// The body runs only while no controller is stored. Once a non-null controller is stored,
        /// later calls do nothing; the panel is created at most once.
        /// </summary>
        public void Init(CrusadersGameController gameController)
        {
            if (this.gameController == null)
            {
                this.gameController = gameController;

                if (settingsPanel == null)
                {
                    settingsPanel = new CrusadersGame.Dialogs.Settings.SettingsPanel(gameController);
                    // Routing the panel's hide request through this dialog's Hide also resumes any
                    // paused tutorial.
                    settingsPanel.OnHide = () => { this.Hide(); };
                    settingsPanel.OnDialogShown += OtherDialogShown;
                    addChild(settingsPanel);
                }

                ActiveCampaignData activeCampaignData = gameController == null ? null : gameController.ActiveCampaignData;
                settingsPanel.Init(activeCampaignData);
            }
        }

        private void OtherDialogShown()
        {
            OnCloseButtonClicked();
        }

        public void Show()
        {
            // This pause is paired with ResumeAfterDialog in Hide.
            if (gameController != null && gameController.TutorialActive)
            {
                gameController.TutorialController.PauseForDialog();
            }

            // Campaign data is re-read on every show, so the panel reflects changes made since
            // Init.
            settingsPanel.Init(gameController == null ? null : gameController.ActiveCampaignData);
            Layout();
            ShowDialog();
        }

        public override void Hide(bool instant = false)
        {
            if (gameController != null && gameController.TutorialActive)
            {
                gameController.TutorialController.ResumeAfterDialog();
            }
            base.Hide(instant);
        }

        public override void ResolutionChanged(int width, int height)
        {
            base.ResolutionChanged(width, height);

            this.settingsPanel.ResolutionChanged(width, height);
        }

        public void Layout()
        {
            // The dialog adopts whatever size the panel reports after laying out with -1, -1.
            settingsPanel.Layout(-1, -1);
            DialogWidth = settingsPanel.ReqParentWidth;
            DialogHeight = settingsPanel.ReqParentHeight;

			if (GameSettings.IsConsole)
			{
				bottomContextMenu.Layout( DialogWidth, 60 );
				bottomContextMenu.X = 0;
				// The 60-high menu starts 30 above the bottom, so for a height of 400 it spans 370
				// to 430.
				bottomContextMenu.Y = DialogHeight - 30;
			}
        }

		public override IGamepadElement GetDefaultGamepadElement()
		{
			// Gives the first gamepad element, or null when there is none.
			var elements = GetAllGamepadElements();
			return elements.Length > 0 ? elements[ 0 ] : null;
		}


		public override bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
			return base.OnGamepadOwnerButton(button, mode);
        }

		public override bool OnGamepadOwnerAxis( GamepadAxis axis, GamepadAxisMode mode, Vector2 vector )
        {
			return base.OnGamepadOwnerAxis(axis, mode, vector);
        }
    }
}
