namespace CrusadersGame
{
    /// <summary>Layout choices of the UI.</summary>
    public static class UISettings
    {
        /// <summary>The console shows the credits full screen.</summary>
        public static bool LargeCreditsDialog { get { return GameSettings.IsConsole; } }
    }
}
