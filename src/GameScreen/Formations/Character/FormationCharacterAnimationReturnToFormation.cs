namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationReturnToFormation : FormationCharacterAnimationAttack
    {
    }
}
