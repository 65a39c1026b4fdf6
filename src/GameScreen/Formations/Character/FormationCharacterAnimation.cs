namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimation
    {
    }
}
