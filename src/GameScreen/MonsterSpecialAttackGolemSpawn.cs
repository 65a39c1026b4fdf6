using System;

namespace CrusadersGame.GameScreen
{
    public class MonsterSpecialAttackGolemSpawn : MonsterSpecialAttackHandler, IMonsterOverrides
    {
        public MonsterSpecialAttackGolemSpawn(CrusadersGameController controller) { }
        public MonsterSpecialHandlerOverrides GetOverrides(Monster monster, CrusadersGameController controller) { throw new NotImplementedException(); }
    }
}
