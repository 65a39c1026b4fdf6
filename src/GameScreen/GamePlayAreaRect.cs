using UnityEngine;

namespace CrusadersGame.GameScreen
{
    /// <summary>Where the fight takes place on the screen: above the bottom bar, the whole width.</summary>
    public class GamePlayAreaRect
    {
        public const int DEFAULT_FORMATION_WIDTH = 0;

        public GamePlayAreaRect(int screenWidth, int top, int bottom)
        {
            PlayAreaRect = new Rect(0, top, screenWidth, bottom - top);
            PlayAreaRight = screenWidth;
        }

        public float PlayAreaRight { get; private set; }
        public Rect PlayAreaRect { get; private set; }
    }
}
