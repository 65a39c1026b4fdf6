namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationMultiTargetJumpAttack : FormationCharacterAnimationAttack
    {
    }
}
