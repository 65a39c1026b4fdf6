namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationJumpAttack : FormationCharacterAnimationAttack
    {
    }
}
