/*
 * Checks the game's first screen and the Start and B handling of the main menu by driving a Play
 * instance and searching the text its Show method returns. Parallel test runs are switched off for
 * the whole assembly because these tests read and change shared static state such as
 * MainMenuDialog.IsOpen and GamepadManager.Instance.
 */
using System.Text.RegularExpressions;
using CrusadersGame.Dialogs;
using UnityGameEngine.GamePad;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainScreenFromTheData()
        {
            var play = new Play();
            // A tick of 0.1 seconds runs before the first Show, so the assertions read the screen
            // after an update.
            play.Tick(0.1f);

            string screen = play.Show();
            // Twelve hero cards are expected, and the next line expects exactly one of them to
            // carry the "> " selection mark.
            Assert.Equal(12, Regex.Matches(screen, "ConsoleHeroCard").Count);
            Assert.Contains("> ConsoleHeroCard", screen);
            Assert.Contains("\"Sir Aldous\"", screen);
            Assert.Contains("\"Lvl 1\"", screen);
            Assert.Contains("\"(X) Level +1 for [DPSBar_Coin] {5}\"", screen);
            Assert.Contains("\"Gold: 100\"", screen);
            Assert.Contains("\"Click Damage\"", screen);
        }

        [Fact]
        public void StartOpensTheMainMenuOnceAndBClosesIt()
        {
            var play = new Play();

            play.Press(GamepadButton.Start);
            Assert.True(MainMenuDialog.IsOpen);
            Assert.Single(Regex.Matches(play.Show(), "Dialog: MainMenuDialog"));
            Assert.Contains("[Settings]", play.Show());

            play.Press(GamepadButton.B);
            Assert.False(MainMenuDialog.IsOpen);
            Assert.DoesNotContain("MainMenuDialog", play.Show());

            // Two Start presses in a row must toggle, opening the menu and then closing it, so it
            // ends closed.
            play.Press(GamepadButton.Start);
            play.Press(GamepadButton.Start);
            Assert.False(MainMenuDialog.IsOpen);
            Assert.DoesNotContain("MainMenuDialog", play.Show());
        }
    }
}
