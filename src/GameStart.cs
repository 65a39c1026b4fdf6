using System.IO;
using CrusadersGame.Defs;
using CrusadersGame.GamePad;
using CrusadersGame.User;
using UnityGameEngine;
using UnityGameEngine.Core;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameScreenController;

namespace CrusadersGame
{
    /// <summary>
    /// What the host (Unity) calls: Start builds the game on the console settings, its shipped
    /// data and the player's state from the game server; Frame runs one frame.
    /// </summary>
    public class GameStart
    {
        private GameStart(ConsoleCrusadersGameScreen screen)
        {
            Screen = screen;
        }

        public ConsoleCrusadersGameScreen Screen { get; private set; }

        public static GameStart Start()
        {
            GameSettings.IsConsole = true;
            GameSettings.ScreenWidth = 1920;
            GameSettings.ScreenHeight = 1080;
            // TV-safe margins: 5% of the width at the sides, 5% of the height at the bottom.
            GameSettings.UnsafeSpaceSide = 96;
            GameSettings.UnsafeSpaceEnd = 54;
            GameSettings.LoadLocalSettings();

            using (var reader = new StreamReader(typeof(GameStart).Assembly.GetManifestResourceStream("game-data.json")))
            {
                CrusadersGameDataSet.Load(reader.ReadToEnd());
            }
            UserData userData = UserData.Load(CrusadersGameDataSet.Instance);

            var screen = new ConsoleCrusadersGameScreen(new Game(), new ScreenController());
            screen.addChild(GamepadManager.Instance.SelectorWheel);
            screen.Init();
            GamepadManager.Instance.SetOwner(screen);
            userData.EventDispatcher.FireGameStarted(userData);
            return new GameStart(screen);
        }

        /// <summary>The engine's frame (timers, tweens), then the screen's and the card row's.</summary>
        public void Frame(float seconds)
        {
            EnterFrameManager.Instance.RunFrame(seconds);
            Screen.Update(seconds);
            Screen.UIController.BottomBar.CardPanel.CardDisplay.Update(seconds);
        }
    }
}
