using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Dialogs;
using CrusadersGame.GameScreen;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    /// <summary>
    /// The menu wheel: a wedge for each dialog of the main menu, marked with the DPad hotkey bound
    /// to it; the confirmed wedge opens its dialog.
    /// </summary>
    public class MenuWheelHandler : WheelHandler
    {
        /// <summary>The dialogs by their fixed ids; 10 and 5 are the DPad hotkeys' defaults.</summary>
        private readonly List<(int ID, string Text, Action Open)> dialogs;

        public MenuWheelHandler(CrusadersGameController controller)
        {
            WheelWedgeTint = Color.blue;
            dialogs = new List<(int ID, string Text, Action Open)>
            {
                (10, "Blessings", () => GameDialogs.Instance.ShowBlessingsStoreDialog(controller)),
                (5, "Inventory", () => GameDialogs.Instance.ShowInventoryDialog(controller)),
                (1, "News", () => GameDialogs.Instance.ShowNewsDialog(controller.UserData)),
                (2, "Newsletter", () => GameDialogs.Instance.ShowNewsletterDialog()),
                (3, "Credits", () => GameDialogs.Instance.ShowCreditsDialog()),
                (4, "Settings", () => GameDialogs.Instance.ShowSettingsDialog(controller)),
            };
        }

        /// <summary>
        /// Unset hotkeys (0 or below) get their defaults first, as the DPad itself gives them, so
        /// the marks show what the DPad opens.
        /// </summary>
        public override List<GamepadSelectorWheelDetails> GetWheelDetails()
        {
            if (UserOptions.LeftDPadHotkey <= 0)
            {
                UserOptions.LeftDPadHotkey = 10;
            }
            if (UserOptions.RightDPadHotkey <= 0)
            {
                UserOptions.RightDPadHotkey = 5;
            }
            return dialogs.Select(dialog => new GamepadSelectorWheelDetails
            {
                ID = dialog.ID,
                Text = HotkeyMark(dialog.ID) + dialog.Text,
                OnConfirmed = button => TryOpenDialog(dialog.ID)
            }).ToList();
        }

        /// <summary>Opens the dialog with this id; an unknown id opens nothing.</summary>
        public void TryOpenDialog(int dialogID)
        {
            foreach (var dialog in dialogs.Where(dialog => dialog.ID == dialogID))
            {
                dialog.Open();
            }
        }

        private static string HotkeyMark(int dialogID)
        {
            if (UserOptions.LeftDPadHotkey == dialogID)
            {
                return "(DPadLeft) ";
            }
            return UserOptions.RightDPadHotkey == dialogID ? "(DPadRight) " : string.Empty;
        }
    }
}
