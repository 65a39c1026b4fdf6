/*
 * A panel listing a hero's level, DPS and each upgrade of the hero's definition, marked ": bought"
 * when it is no longer among the hero's next upgrades. Show rebuilds all the lines every time,
 * sizes the background and the Close menu to fit them, and centres the panel on the point it is
 * given.
 */
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs
{
    /// <summary>A hero's details: name, level, DPS and upgrades; B closes it.</summary>
    public class HeroInfoPanelDialog : Dialog
    {
        private const int Padding = 20;
        private const int LineHeight = 36;

        private readonly Drawable background = new Drawable("TitledBackgroundBoxSolid");
        private readonly Drawable title = new Drawable();
        /// <summary>
        /// The text lines of the current Show; they are removed and rebuilt on every Show.
        /// </summary>
        private readonly List<Drawable> lines = new List<Drawable>();

        public HeroInfoPanelDialog(Drawable parentClip) : base(parentClip)
        {
            DialogWidth = 480;
            addChild(background);
            addChild(title);
            title.X = Padding;
            title.Y = Padding;
        }

        /// <summary>Fills the panel with the hero's details now and opens it centred at (x, y).</summary>
        public void Show(Hero hero, int x, int y)
        {
            title.SetText(hero.Def.Name, "Tiamat36", "left");
            foreach (Drawable line in lines)
            {
                // The old lines are taken off the panel before the list is cleared, so rows from a
                // previous hero do not stay.
                removeChild(line);
            }
            lines.Clear();
            AddLine("Level " + hero.Level);
            AddLine("DPS: " + hero.DPS.FormatBigNumber());
            List<UpgradeDef> notBought = hero.GetNextUpgrades();
            foreach (UpgradeDef upgrade in hero.Def.Upgrades)
            {
                // An upgrade counts as bought when GetNextUpgrades no longer contains it.
                AddLine("Upgrade at Lvl " + upgrade.RequiredLevel + " (x2 DPS)" + (notBought.Contains(upgrade) ? string.Empty : ": bought"));
            }

            // One row for the title and one for the Close menu, plus the lines. A hero with 2
            // upgrades has 4 lines, so the height is 40 + 36 × 6 = 256.
            DialogHeight = Padding * 2 + LineHeight * (lines.Count + 2);
            background.Width = DialogWidth;
            background.Height = DialogHeight;
            SetBottomContextMenu(new[] { GetCMBData(GamepadButton.B, "Close") });
            bottomContextMenu.Layout(DialogWidth, LineHeight);
            // The menu row is the last row, so in that example it sits at 256 − 20 − 36 = 200.
            bottomContextMenu.Y = DialogHeight - Padding - LineHeight;
            X = x - DialogWidth / 2;
            Y = y - DialogHeight / 2;
            ShowDialog();
        }

        private void AddLine(string text)
        {
            Drawable line = new Drawable();
            line.SetText(text, "Tiamat20", "left");
            line.X = Padding;
            // Row 0 is the title, so the first line goes at 20 + 36 = 56.
            line.Y = Padding + LineHeight * (lines.Count + 1);
            lines.Add(line);
            addChild(line);
        }
    }
}
