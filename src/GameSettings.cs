using System;

namespace CrusadersGame
{
    public class GameSettings
    {
        public static GameSettings Instance { get; set; }
        public static bool IsConsole { get; set; }
        public static int ScreenWidth { get; set; }
        public static int ScreenHeight { get; set; }
        public static int UnsafeSpaceSide { get; set; }
        public static int UnsafeSpaceEnd { get; set; }
        public static bool DontShowUpgradeWarning { get; set; }
        public void SaveLocalSettings() { throw new NotImplementedException(); }
    }
}
