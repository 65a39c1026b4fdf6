namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationGuenhwyvarSpawn : FormationCharacterAnimationAttack
    {
    }
}
