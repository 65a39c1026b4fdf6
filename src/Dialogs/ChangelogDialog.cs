/*
 * Builds the change log dialog: a centred title and the "changelog" text define from the game
 * data, in a box 620 wide. The box height follows the text height, and the box is centred on the
 * screen.
 */
using CrusadersGame.Defs;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs
{
    /// <summary>The change log: the "changelog" text of the data under a title; B closes it.</summary>
    public class ChangelogDialog : Dialog
    {
        public ChangelogDialog(Drawable parentClip) : base(parentClip)
        {
            DialogWidth = 620;
            var title = new Drawable();
            title.SetText("Change Log", "Tiamat36", "center");
            title.TextAreaWidth = DialogWidth;
            title.Y = 10;
            addChild(title);

            var text = new Drawable();
            text.TextAreaWidth = DialogWidth - 40;
            text.SetText(CrusadersGameDataSet.Instance.GetTextDefineByKey("changelog"), "Verdana14", "left");
            text.X = 20;
            text.Y = 70;
            addChild(text);

            // The text starts at 70 and 20 is added below it, so a text 400 high gives a dialog
            // height of 490.
            DialogHeight = (int)(text.Y + text.TextHeight) + 20;
            X = (GameSettings.ScreenWidth - DialogWidth) / 2;
            Y = (GameSettings.ScreenHeight - DialogHeight) / 2;
        }

        public void Show()
        {
            ShowDialog();
        }
    }
}
