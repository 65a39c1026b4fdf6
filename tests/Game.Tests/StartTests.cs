using System.Text.RegularExpressions;
using CrusadersGame;
using CrusadersGame.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartTests
    {
        private static void Press(GameStart game, GamepadButton button)
        {
            GamepadManager.Instance.PressButton(button);
            game.Frame(1f / 30f);
            GamepadManager.Instance.ReleaseButton(button);
        }

        [Fact]
        public void StartShowsTheMainScreenFromTheData()
        {
            GameStart game = GameStart.Start();
            game.Frame(1f / 30f);

            string screen = DisplayTree.Write(game.Screen);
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
            GameStart game = GameStart.Start();

            Press(game, GamepadButton.Start);
            Assert.True(MainMenuDialog.IsOpen);
            Assert.Single(Regex.Matches(DisplayTree.Write(game.Screen), "Dialog: MainMenuDialog"));
            Assert.Contains("[Settings]", DisplayTree.Write(game.Screen));

            Press(game, GamepadButton.B);
            Assert.False(MainMenuDialog.IsOpen);
            Assert.DoesNotContain("MainMenuDialog", DisplayTree.Write(game.Screen));

            Press(game, GamepadButton.Start);
            Press(game, GamepadButton.Start);
            Assert.False(MainMenuDialog.IsOpen);
            Assert.DoesNotContain("MainMenuDialog", DisplayTree.Write(game.Screen));
        }
    }
}
