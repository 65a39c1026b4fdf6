namespace CrusadersGame.Defs
{
    public class AdditionalMonsterEffects
    {
    }
}
