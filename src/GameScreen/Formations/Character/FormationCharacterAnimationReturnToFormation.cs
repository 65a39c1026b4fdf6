namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>The figure walks back to its seat (after a chained step found no target).</summary>
    public class FormationCharacterAnimationReturnToFormation : FormationCharacterAnimationAttack
    {
        protected override void Play()
        {
            JumpBackAndFinish();
        }
    }
}
