namespace CrusadersGame.GameScreen
{
    /// <summary>Tutorial flow; no tutorial runs in this slice, so holding and resuming it do nothing.</summary>
    public class TutorialController
    {
        public void PauseForDialog()
        {
        }

        public void ResumeAfterDialog()
        {
        }
    }
}
