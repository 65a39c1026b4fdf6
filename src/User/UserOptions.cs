using System;

namespace CrusadersGame.User
{
    public static class UserOptions
    {
        public static bool DisableBlood { get; set; }
        public static bool DisableFlashingEffects { get; set; }
        public static int LeftDPadHotkey { get; set; }
        public static int RightDPadHotkey { get; set; }
        /// <summary>The player turned auto-progress on (going forward) or off (going back).</summary>
        public static void AutoProgressManualToggle(bool on)
        {
            AutoProgress = on;
        }

        /// <summary>Go on to the next area by itself once the quest is done.</summary>
        internal static bool AutoProgress { get; private set; }
    }
}
