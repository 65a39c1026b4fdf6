/*
 * Shows three pad prompts in a row: A to click, X to buy click levels, and the left bumper held
 * for ultimates. Init sets their text, and Layout scales them against a base width of 1000.
 */
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    /// <summary>The pad's prompts of attack mode.</summary>
    public class AttackControlsPanel : Drawable
    {
        private readonly ConsoleButton clickButton = new ConsoleButton();
        private readonly ConsoleButton buyButton = new ConsoleButton();
        private readonly ConsoleButton ultimateButton = new ConsoleButton();

        public AttackControlsPanel(BottomBarPanel parentPanel, CrusadersGameController gameController)
        {
            BaseWidth = 1000;
            BaseHeight = 120;
            addChild(clickButton);
            addChild(buyButton);
            addChild(ultimateButton);
        }

        public int BaseWidth { get; private set; }
        public int BaseHeight { get; private set; }

        public void Init(int levelUpAmount)
        {
            clickButton.Init(new ConsoleButtonData(GamepadButton.A, "$Click", "Tiamat20"));
            buyButton.Init(new ConsoleButtonData(GamepadButton.X, "$Buy +" + levelUpAmount + " click levels", "Tiamat20"));
            ultimateButton.Init(new ConsoleButtonData(GamepadButton.LeftBump, "$Hold for Ultimates", "Tiamat20"));
        }

        public void Layout(int width, int height)
        {
            // For example, a width of 500 gives scale 0.5 for every button.
            float scale = (float)width / BaseWidth;
            float x = 0;
            foreach (ConsoleButton button in new[] { clickButton, buyButton, ultimateButton })
            {
                button.ScaleX = button.ScaleY = scale;
                button.X = x;
                // Each button is centered vertically in the given height, using its scaled height.
                button.Y = (height - button.Height) / 2f;
                // The next button starts after this one's width plus a 40-unit gap scaled with the
                // rest, so at scale 0.5 the gap is 20.
                x += button.Width + 40 * scale;
            }
        }
    }
}
