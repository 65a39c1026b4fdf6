namespace CrusadersGame.GameScreen
{
    /// <summary>The level of the live area and the kills its quest still needs.</summary>
    public class AreaLevel
    {
        public AreaLevel(int level, int questRemaining)
        {
            Level = level;
            QuestRemaining = questRemaining;
        }

        public int Level { get; private set; }
        public int QuestRemaining { get; private set; }

        /// <summary>A kill counts for the quest; true when it completes it.</summary>
        internal bool CountKill()
        {
            if (QuestRemaining == 0)
            {
                return false;
            }
            QuestRemaining--;
            return QuestRemaining == 0;
        }
    }
}
