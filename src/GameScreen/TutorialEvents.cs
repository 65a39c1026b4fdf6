namespace CrusadersGame.GameScreen
{
    /// <summary>Tutorial hooks; no tutorial runs in this slice, so nothing listens and they do nothing.</summary>
    public class TutorialEvents
    {
        public void FireMonsterHalfway()
        {
        }

        public void FireMonsterClicked()
        {
        }
    }
}
