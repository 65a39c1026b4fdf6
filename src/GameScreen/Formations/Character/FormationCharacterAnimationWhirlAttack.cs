using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>"whirl": the figure jumps to the nearest target and its swing hits every target of the attack.</summary>
    public class FormationCharacterAnimationWhirlAttack : FormationCharacterAnimationJumpAttack
    {
        protected override IEnumerable<MonsterTarget> HitTargets()
        {
            return AliveTargets();
        }
    }
}
