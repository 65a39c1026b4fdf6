namespace CrusadersGame.GameScreen
{
    public class AreaLevel
    {
        public int Level { get; private set; }
        public int QuestRemaining { get; private set; }
    }
}
