using System;
using CrusadersGame.GamePad;
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public class BottomBar : Drawable
    {
        public const int LEVEL_TO_UPGRADE = -1;
        public int LevelUpAmount { get; private set; }
        public ConsoleCardPanel CardPanel { get; private set; }
        public void ModeChanged(ConsoleCrusadersGameScreen.ScreenMode mode) { throw new NotImplementedException(); }
        public void ConsoleCycleLevelUpAmount(int step) { throw new NotImplementedException(); }
        public void HeroSelected(Hero hero) { throw new NotImplementedException(); }
    }
}
