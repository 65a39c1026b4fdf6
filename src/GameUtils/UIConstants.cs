/*
 * Shared UI values grouped in nested static classes: a button shadow color, the rare rarity color
 * and a font name. The three-argument Color constructor leaves alpha at 1.
 */
using UnityEngine;

namespace CrusadersGame.GameUtils
{
    public static class UIConstants
    {

        public static class ButtonColors
        {
            public static Color BlueShadow { get; } = new Color(0.05f, 0.15f, 0.4f);
        }

        public static class RarityColors
        {
            public static Color Rare { get; } = new Color(0.2f, 0.5f, 1f);
        }

        public static class TiamatFont
        {
            public const string Tiamat26 = "Tiamat26";
        }
    }
}
