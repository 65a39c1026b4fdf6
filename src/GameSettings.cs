using System;

namespace CrusadersGame
{
    public class GameSettings
    {
        public static GameSettings Instance { get; } = new GameSettings();
        public static bool IsConsole { get; internal set; }
        public static int ScreenWidth { get; internal set; }
        public static int ScreenHeight { get; internal set; }
        public static int UnsafeSpaceSide { get; internal set; }
        public static int UnsafeSpaceEnd { get; internal set; }
        public static bool DontShowUpgradeWarning { get; set; }
        public void SaveLocalSettings() { throw new NotImplementedException(); }
    }
}
