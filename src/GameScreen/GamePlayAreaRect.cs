using UnityEngine;

namespace CrusadersGame.GameScreen
{
    public class GamePlayAreaRect
    {
        public const int DEFAULT_FORMATION_WIDTH = 0;
        public float PlayAreaRight { get; set; }
        public Rect PlayAreaRect { get; set; }
    }
}
