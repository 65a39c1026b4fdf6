using UnityEngine;

namespace CrusadersGame.GameScreen
{
    public class GamePlayAreaRect
    {
        public const int DEFAULT_FORMATION_WIDTH = 0;
        public float PlayAreaRight { get; private set; }
        public Rect PlayAreaRect { get; private set; }
    }
}
