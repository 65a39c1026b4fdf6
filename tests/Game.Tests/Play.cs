using CrusadersGame;
using CrusadersGame.GameScreen;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace Game.Tests
{
    /// <summary>Starts the game through its start class and plays it as the host does: frames, the pad, the screen as text.</summary>
    internal class Play
    {
        private const float FrameSeconds = 1f / 30f;

        /// <summary>A new start; a new player's local settings unless the last start's are kept.</summary>
        public Play(bool keepLocalSettings = false)
        {
            string settings = System.IO.Path.Combine(System.AppContext.BaseDirectory, "local-settings.json");
            if (!keepLocalSettings)
            {
                System.IO.File.Delete(settings);
                GameSettings.DontShowUpgradeWarning = false;
                UserOptions.DisableBlood = false;
                UserOptions.DisableFlashingEffects = false;
            }
            Game = GameStart.Start();
        }

        public GameStart Game { get; private set; }

        public ActiveCampaignData Campaign { get { return UserData.Instance.ActiveCampaignData; } }

        public Hero Hero(int seat)
        {
            return Campaign.HeroHandler.HeroesBySeatID[seat][0];
        }

        public string Show()
        {
            return DisplayTree.Write(Game.Screen);
        }

        public void Tick(float seconds)
        {
            for (int frame = 0; frame < System.Math.Round(seconds / FrameSeconds); frame++)
            {
                Game.Frame(FrameSeconds);
            }
        }

        public void Press(GamepadButton button)
        {
            GamepadManager.Instance.PressButton(button);
            Tick(FrameSeconds);
            GamepadManager.Instance.ReleaseButton(button);
        }

        public void Hold(GamepadButton button)
        {
            GamepadManager.Instance.PressButton(button);
            Tick(GamepadManager.HoldSeconds + FrameSeconds);
            GamepadManager.Instance.ReleaseButton(button);
        }

        /// <summary>Pushes a stick (y up) for a frame and lets it go.</summary>
        public void Stick(GamepadAxis axis, float x, float y)
        {
            GamepadManager.Instance.MoveStick(axis, new Vector2(x, y));
            Tick(FrameSeconds);
            GamepadManager.Instance.ReleaseStick(axis);
        }

        public void Left(float x, float y)
        {
            Stick(GamepadAxis.LeftStick, x, y);
        }
    }
}
