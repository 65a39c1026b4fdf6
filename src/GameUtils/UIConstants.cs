using UnityEngine;

namespace CrusadersGame.GameUtils
{
    public static class UIConstants
    {

        public static class ButtonColors
        {
            public static Color BlueShadow { get; set; }
        }

        public static class RarityColors
        {
            public static Color Rare { get; set; }
        }

        public static class TiamatFont
        {
            public const string Tiamat26 = "Tiamat26";
        }
    }
}
