namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationBackstabAttack : FormationCharacterAnimationAttack
    {
    }
}
