using System;
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public class AttackControlsPanel : Drawable
    {
        public AttackControlsPanel(BottomBarPanel parentPanel, CrusadersGameController gameController) { }
        public int BaseWidth { get; private set; }
        public int BaseHeight { get; private set; }
        public void Init(int levelUpAmount) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
