using System;

namespace CrusadersGame.GameScreen
{
    public class MonsterGenerator
    {
        public void AddChainedMonster(Monster parent, Monster spawned) { throw new NotImplementedException(); }
    }
}
