namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationRangedAttack : FormationCharacterAnimationAttack
    {
    }
}
