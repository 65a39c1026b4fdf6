using CrusadersGame.GameScreen;
using UnityEngine;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>"spawn_guenhwyvar": the jump attack, a companion doing the hit while the figure stays at its seat.</summary>
    public class FormationCharacterAnimationGuenhwyvarSpawn : FormationCharacterAnimationJumpAttack
    {
        protected override Vector2 StandAt(MonsterTarget target)
        {
            return Character.ParentSlot.SlotBasePosition;
        }
    }
}
