using CrusadersGame.GameScreen;
using UnityEngine;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>"backstab": the jump attack, the figure appearing behind its target.</summary>
    public class FormationCharacterAnimationBackstabAttack : FormationCharacterAnimationJumpAttack
    {
        protected override Vector2 StandAt(MonsterTarget target)
        {
            return new Vector2(target.X + StandOff, target.Y);
        }
    }
}
