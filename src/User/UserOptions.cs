using System;

namespace CrusadersGame.User
{
    public static class UserOptions
    {
        public static bool DisableBlood { get; set; }
        public static bool DisableFlashingEffects { get; set; }
        public static int LeftDPadHotkey { get; set; }
        public static int RightDPadHotkey { get; set; }
        public static void AutoProgressManualToggle(bool on) { throw new NotImplementedException(); }
    }
}
