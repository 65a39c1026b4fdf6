namespace CrusadersGame
{
    public static class UISettings
    {
        public static bool LargeCreditsDialog { get; internal set; }
    }
}
