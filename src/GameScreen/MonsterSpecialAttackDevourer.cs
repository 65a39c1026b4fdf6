using System;

namespace CrusadersGame.GameScreen
{
    public class MonsterSpecialAttackDevourer : MonsterSpecialAttackHandler, IMonsterOverrides
    {
        public MonsterSpecialAttackDevourer(CrusadersGameController controller) { }
        public MonsterSpecialHandlerOverrides GetOverrides(Monster monster, CrusadersGameController controller) { throw new NotImplementedException(); }
    }
}
