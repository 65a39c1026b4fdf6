namespace CrusadersGame.GameScreen
{
    public class QueuedDamageToken
    {
    }
}
