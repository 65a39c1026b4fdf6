namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationWhirlAttack : FormationCharacterAnimationAttack
    {
    }
}
