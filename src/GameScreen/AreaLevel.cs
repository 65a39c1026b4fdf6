namespace CrusadersGame.GameScreen
{
    public class AreaLevel
    {
        public int Level { get; set; }
        public int QuestRemaining { get; set; }
    }
}
