/*
 * Drives the selector wheels and DPad hotkeys through a Play instance and the shared
 * GamepadManager.Instance, and checks the results in the Show text, in UserOptions and in the
 * game's pause flag. Each test begins with Start, which clears both DPad hotkeys so that bindings
 * from earlier tests don't carry over through the static UserOptions. A wheel opens only after
 * HoldDown keeps its button pressed past GamepadManager.HoldSeconds. A choice is then made with
 * play.Left and A, and the wheel button is released by hand afterwards. Tests that open a dialog
 * press B at the end so that it doesn't stay open for the next test.
 */
using CrusadersGame.User;
using UnityGameEngine.GamePad;
using Xunit;

namespace Game.Tests
{
    /// <summary>The selector wheels held on RT, LT and LB, the DPad hotkeys and Select's hero details.</summary>
    public class WheelTests
    {
        [Fact]
        public void MenuWheelOpensTheAimedDialog()
        {
            Play play = Start();
            HoldDown(play, GamepadButton.RightTrigger);
            Assert.Contains("\"Settings\"", play.Show());

            // Left(-1, 1) moves the aim so that Settings becomes the marked wedge, as the next
            // assert expects.
            play.Left(-1, 1);
            Assert.Contains("\"> Settings\"", play.Show());
            play.Press(GamepadButton.A);
            GamepadManager.Instance.ReleaseButton(GamepadButton.RightTrigger);
            Assert.Contains("Dialog: SettingsDialog", play.Show());
            // Choosing with A and then releasing RT must leave no wheel active.
            Assert.False(GamepadManager.Instance.IsSelectorWheelActive);
            play.Press(GamepadButton.B);
        }

        [Fact]
        public void DPadOnAMenuWedgeBindsItsDialogToThatHotkey()
        {
            Play play = Start();
            HoldDown(play, GamepadButton.RightTrigger);
            Assert.Contains("\"(DPadLeft) Blessings\"", play.Show());

            play.Left(-1, 0);
            play.Press(GamepadButton.DPadLeft);
            GamepadManager.Instance.ReleaseButton(GamepadButton.RightTrigger);
            // Binding Blessings to DPadLeft stores 3. The reopened wheel is then expected to show
            // the DPadLeft label on Credits, and Blessings without a label.
            Assert.Equal(3, UserOptions.LeftDPadHotkey);

            HoldDown(play, GamepadButton.RightTrigger);
            Assert.Contains("\"(DPadLeft) Credits\"", play.Show());
            Assert.Contains("\"Blessings\"", play.Show());
            GamepadManager.Instance.ReleaseButton(GamepadButton.RightTrigger);
        }

        [Fact]
        public void DPadOnTheMainScreenOpensTheBoundDialog()
        {
            Play play = Start();
            // RightDPadHotkey is set directly to 4, which the following assert expects to open
            // SettingsDialog from the main screen.
            UserOptions.RightDPadHotkey = 4;

            play.Press(GamepadButton.DPadRight);
            Assert.Contains("Dialog: SettingsDialog", play.Show());
            play.Press(GamepadButton.B);
        }

        [Fact]
        public void FormationWheelSetsTheAimedLayout()
        {
            Play play = Start();
            HoldDown(play, GamepadButton.LeftTrigger);
            play.Left(-1, 0);
            Assert.Contains("\"> Rearguard\"", play.Show());

            play.Press(GamepadButton.A);
            GamepadManager.Instance.ReleaseButton(GamepadButton.LeftTrigger);
            // The Rearguard layout is expected to leave slot 0 empty and seat Sir Aldous in slot
            // 6.
            Assert.Contains("Slot 0: empty", play.Show());
            Assert.Contains("Slot 6: Sir Aldous", play.Show());
        }

        [Fact]
        public void UltimateWheelPausesFiresAndTheGameRunsAgain()
        {
            Play play = Start();
            FireUltimate(play);

            // FireUltimate has already asserted the pause while the wheel is open, so here the
            // game only has to be running again once the wheel closes.
            Assert.False(play.Campaign.GameController.Paused);
        }

        [Fact]
        public void SelectShowsTheHerosDetailsAndBClosesThem()
        {
            Play play = Start();
            play.Press(GamepadButton.Select);
            string shown = play.Show();
            Assert.Contains("Dialog: HeroInfoPanelDialog", shown);
            Assert.Contains("\"Sir Aldous\"", shown);
            Assert.Contains("\"Level 1\"", shown);
            Assert.Contains("\"DPS: 1\"", shown);
            Assert.Contains("\"Upgrade at Lvl 10 (x2 DPS)\"", shown);

            play.Press(GamepadButton.B);
            Assert.DoesNotContain("Dialog: HeroInfoPanelDialog", play.Show());
        }

        [Fact]
        public void AHotkeyAlreadyBoundIsNotBoundTwice()
        {
            Play play = Start();
            HoldDown(play, GamepadButton.RightTrigger);
            play.Left(1, 0);
            play.Press(GamepadButton.DPadLeft);

            // DPadLeft is pressed while Inventory is aimed, yet Blessings is still expected to
            // keep the DPadLeft label and Inventory to keep DPadRight.
            Assert.Contains("\"> (DPadRight) Inventory\"", play.Show());
            Assert.Contains("\"(DPadLeft) Blessings\"", play.Show());
            GamepadManager.Instance.ReleaseButton(GamepadButton.RightTrigger);
        }

        [Fact]
        public void AnEmptyWheelIsNotShown()
        {
            Play play = Start();
            FireUltimate(play);

            // Its ultimate used, no seated hero has one ready.
            HoldDown(play, GamepadButton.LeftBump);
            // With no ultimate ready, the LB wheel would be empty, so holding LB must neither open
            // a wheel nor pause the game.
            Assert.False(GamepadManager.Instance.IsSelectorWheelActive);
            Assert.False(play.Campaign.GameController.Paused);
            GamepadManager.Instance.ReleaseButton(GamepadButton.LeftBump);
        }

        /// <summary>A new start with the DPad hotkeys unset, as a new player's.</summary>
        private static Play Start()
        {
            UserOptions.LeftDPadHotkey = 0;
            UserOptions.RightDPadHotkey = 0;
            return new Play();
        }

        /// <summary>Presses the button and keeps it down past the hold time.</summary>
        private static void HoldDown(Play play, GamepadButton button)
        {
            GamepadManager.Instance.PressButton(button);
            // The extra 1/30 of a second makes the hold run past HoldSeconds rather than stop
            // exactly on it.
            play.Tick(GamepadManager.HoldSeconds + 1f / 30f);
        }

        /// <summary>Fires the first hero's ultimate through the wheel once a monster is there; the game is paused while the wheel is open.</summary>
        private static void FireUltimate(Play play)
        {
            // One second of play comes first so that a monster is present before the ultimate
            // wheel is opened.
            play.Tick(1);
            HoldDown(play, GamepadButton.LeftBump);
            Assert.True(play.Campaign.GameController.Paused);
            play.Left(0, 1);
            Assert.Contains("\"> Sir Aldous\"", play.Show());
            play.Press(GamepadButton.A);
            GamepadManager.Instance.ReleaseButton(GamepadButton.LeftBump);
        }
    }
}
