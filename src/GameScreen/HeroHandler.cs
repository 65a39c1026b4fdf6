using System.Collections.Generic;

namespace CrusadersGame.GameScreen
{
    public class HeroHandler
    {
        public Dictionary<int, List<Hero>> HeroesBySeatID { get; private set; }
    }
}
