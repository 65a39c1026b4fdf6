namespace CrusadersGame.Dialogs
{
    public class MainMenuDialog
    {
        public static bool IsOpen { get; internal set; }
    }
}
