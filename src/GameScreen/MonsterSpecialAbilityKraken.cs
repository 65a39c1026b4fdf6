using System;

namespace CrusadersGame.GameScreen
{
    public class MonsterSpecialAbilityKraken : MonsterSpecialAbilityHandler, IMonsterOverrides
    {
        public MonsterSpecialAbilityKraken(CrusadersGameController controller) { }
        public MonsterSpecialHandlerOverrides GetOverrides(Monster monster, CrusadersGameController controller) { throw new NotImplementedException(); }
    }
}
