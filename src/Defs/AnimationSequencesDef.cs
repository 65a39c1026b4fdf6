namespace CrusadersGame.Defs
{
    public class AnimationSequencesDef
    {
    }
}
