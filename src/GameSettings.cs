using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using CrusadersGame.User;

namespace CrusadersGame
{
    /// <summary>The platform and screen the game runs on, and the player's preferences kept in a local settings file.</summary>
    public class GameSettings
    {
        /// <summary>The local settings file, beside the program.</summary>
        internal static string LocalSettingsPath = Path.Combine(System.AppContext.BaseDirectory, "local-settings.json");

        public static GameSettings Instance { get; } = new GameSettings();
        public static bool IsConsole { get; internal set; }
        public static int ScreenWidth { get; internal set; }
        public static int ScreenHeight { get; internal set; }
        public static int UnsafeSpaceSide { get; internal set; }
        public static int UnsafeSpaceEnd { get; internal set; }
        public static bool DontShowUpgradeWarning { get; set; }

        /// <summary>Writes the preferences: the blessing warnings and the player's options on blood and flashes.</summary>
        public void SaveLocalSettings()
        {
            var settings = new Dictionary<string, bool>
            {
                { "dont_show_upgrade_warning", DontShowUpgradeWarning },
                { "disable_blood", UserOptions.DisableBlood },
                { "disable_flashing_effects", UserOptions.DisableFlashingEffects },
            };
            File.WriteAllText(LocalSettingsPath, JsonSerializer.Serialize(settings));
        }

        /// <summary>Reads the preferences back; without a file they keep their defaults.</summary>
        internal static void LoadLocalSettings()
        {
            if (!File.Exists(LocalSettingsPath))
            {
                return;
            }
            var settings = JsonSerializer.Deserialize<Dictionary<string, bool>>(File.ReadAllText(LocalSettingsPath));
            bool value;
            DontShowUpgradeWarning = settings.TryGetValue("dont_show_upgrade_warning", out value) && value;
            UserOptions.DisableBlood = settings.TryGetValue("disable_blood", out value) && value;
            UserOptions.DisableFlashingEffects = settings.TryGetValue("disable_flashing_effects", out value) && value;
        }
    }
}
