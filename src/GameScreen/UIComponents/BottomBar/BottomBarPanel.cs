/*
 * Base for bottom bar panels: it keeps the session controller for subclasses, and each subclass
 * must lay itself out to a given width and height.
 */
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public abstract class BottomBarPanel : Drawable
    {
        public BottomBarPanel(CrusadersGameController gameController)
        {
            this.gameController = gameController;
        }

        protected CrusadersGameController gameController;
        public abstract void Layout(int width, int height);
    }
}
