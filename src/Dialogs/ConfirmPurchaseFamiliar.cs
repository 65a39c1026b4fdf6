/*
 * Shows a modal dialog that asks the player to confirm buying a familiar, with its icon and name.
 * When the familiar has a gem cost, the dialog also shows a cost line and gem icon, tinted to show
 * whether the player can afford it. The constructor builds and adds every child once and wires the
 * two buttons. Show fills them from a FamiliarDef, fixes the size at 380 by 230, can set an
 * expanding transition from a start point, then lays out and displays. Either button passes the
 * choice to the callback given to Show and then hides the dialog.
 */
using System;

using UnityEngine;

using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

using CrusadersGame.Defs;


namespace CrusadersGame.Dialogs
{
    public class ConfirmPurchaseFamiliar : Dialog
    {
        /// <summary>
        /// Holds the four corner flair drawables in a fixed array: slot 0 is top-left, 1 top-right,
        /// 2 bottom-left and 3 bottom-right. All four corners should be assigned before
        /// AddChildren, which adds whatever each slot holds.
        /// </summary>
        internal class FlairContainer : Drawable
        {
            public FlairContainer()
            { }

            public Drawable TopLeft { get { return flair[0]; } set { flair[0] = value; } }

            public Drawable TopRight { get { return flair[1]; } set { flair[1] = value; } }

            public Drawable BottomLeft { get { return flair[2]; } set { flair[2] = value; } }

            public Drawable BottomRight { get { return flair[3]; } set { flair[3] = value; } }

            public void AddChildren()
            {
                addChild(flair[0]);
                addChild(flair[1]);
                addChild(flair[2]);
                addChild(flair[3]);
            }

            private Drawable[] flair = new Drawable[4];
        }

        private FamiliarDef def;
        /// <summary>
        /// Assigned on every Show, so a Show without a callback clears the one left from the
        /// previous showing.
        /// </summary>
        private Action<bool> confirmCallback;

        protected Drawable background = new Drawable("BGStandard");
        private FlairContainer borderFlair = new FlairContainer();

        protected UniformScaledGraphic icon = new UniformScaledGraphic();

        protected Drawable text = new Drawable();

        protected ResponseButtonsHolder responseButtons = new ResponseButtonsHolder("Yes", "Cancel", "Tiamat18");
        private UniformScaledGraphic gemIcon = new UniformScaledGraphic("GemIcon", 20, 20, 1f);
        private Drawable costText = new Drawable();

        //Dimensions constants
        private int iconSize = 80;
        /// <summary>
        /// Shared width for the background, the dialog and the name text area (0.75 of it, 285 px),
        /// and the basis for horizontal centering in Layout.
        /// </summary>
        private int FixedWidth = 380;
        private int StartHeight = 80;
        /// <summary>
        /// Top offset of the icon; the name text and cost line are stacked below it.
        /// </summary>
        private int yStart = 20;

        public ConfirmPurchaseFamiliar(Drawable parentClip)
            : base(parentClip)
        {
            //Assemble the problematically sized objects
            background.NineRect = Drawable.DefaultNineRect;
            this.borderFlair.TopLeft = new Drawable("BorderFlair_1");
            this.borderFlair.BottomLeft = new Drawable("BorderFlair_2");
            this.borderFlair.TopRight = new Drawable("BorderFlair_1");
            // A ScaleX of -1 mirrors the left-corner art for the right corners. The mirror flips
            // about the drawable's origin, so Layout places the right pieces at width + 9 rather
            // than subtracting their width.
            this.borderFlair.TopRight.ScaleX = -1;
            this.borderFlair.BottomRight = new Drawable("BorderFlair_2");
            this.borderFlair.BottomRight.ScaleX = -1;
            this.borderFlair.AddChildren();

            //Throw them in
            this.addChild(background);
            // Adding order is drawing order: background first, flair over it, then icon, text,
            // buttons and the cost line on top.
            this.addChild(borderFlair);
            this.addChild(icon);
            this.addChild(text);
            this.addChild(this.responseButtons);
            this.addChild(gemIcon);
            this.addChild(costText);

            this.responseButtons.AcceptButton.OnClick = ClickedConfirm;
            this.responseButtons.RefuseButton.OnClick = ClickedCancel;

            // The name wraps at 285 px, and Layout centers that area, leaving 47.5 px on each
            // side.
            text.TextAreaWidth = FixedWidth * 0.75f;

            // The buttons are laid out once for the fixed width; Show only changes their labels
            // and Layout only moves them vertically.
            responseButtons.Layout(FixedWidth);
        }

        /// <summary>
        /// Reports false before hiding, so the caller gets the answer even though the dialog then
        /// closes.
        /// </summary>
        private void ClickedCancel()
        {
            if (this.confirmCallback != null)
            {
                this.confirmCallback(false);
            }
            this.Hide();
        }

        private void ClickedConfirm()
        {
            if (this.confirmCallback != null)
            {
                this.confirmCallback(true);
            }
            this.Hide();
        }

        public void Show(FamiliarDef def, int? startX = null, int? startY = null, Action<bool> confirmCallback = null)
        {
            this.confirmCallback = confirmCallback;
            this.def = def;

            this.responseButtons.UpdateTexts("Buy", "Cancel");

            this.icon.SetSize(iconSize, iconSize);
            this.icon.SetGraphicByID(def.GraphicID);

            this.addChild(this.costText);
            // Re-enabled on every showing so that an earlier unaffordable familiar does not leave
            // Buy disabled for a later one.
            this.responseButtons.AcceptButton.Enabled = true;
            // A cost of zero or less removes the cost line and gem icon and leaves Buy enabled.
            if (def.GemCost > 0)
            {
                // The comparison is inclusive: 60 rubies for a cost of 60 is enough, while 50
                // tints the cost red and disables Buy.
                bool enoughGems = User.UserData.Instance.RedRubies >= def.GemCost;

                this.costText.SetText("Cost " + Utils.FormatBigNumber(def.GemCost), "Tiamat14", "left");
                this.costText.Tint = enoughGems ? UnityEngine.Color.yellow : UnityEngine.Color.red;
                this.responseButtons.AcceptButton.Enabled = enoughGems;

                this.addChild(this.costText);
                this.addChild(this.gemIcon);


            }
            else
            {
                this.removeChild(this.costText);
                this.removeChild(this.gemIcon);
            }


            this.text.SetText("Purchase " + def.Name, "Tiamat16", "center");

            int fullHeight = 230;


            // An expanding transition is built only when both coordinates are given; it grows from
            // that point to the centered spot, e.g. (450, 245) on a 1280 by 720 screen. Otherwise
            // the existing transition is kept.
            if (startX != null && startY != null)
            {
                dt = new DialogTransitionerExpand(this);
                ((DialogTransitionerExpand)dt).SetValues((int)startX, (int)startY, (GameSettings.ScreenWidth - FixedWidth) / 2, (GameSettings.ScreenHeight - fullHeight) / 2);
            }


            this.background.Width = FixedWidth;
            this.background.Height = fullHeight;

            this.DialogWidth = FixedWidth;
            this.DialogHeight = fullHeight;

            // Runs after the texts are set, because the cost line is centered using
            // costText.TextWidth.
            this.Layout(FixedWidth, fullHeight);



            this.ShowDialog();
        }

        /// <summary>
        /// Positions every child relative to the dialog's top-left corner for the given size.
        /// </summary>
        private void Layout(int width, int height)
        {
            //because that hacky scale
            borderFlair.TopLeft.X = borderFlair.BottomLeft.X = -9;
            borderFlair.TopRight.X = borderFlair.BottomRight.X = width + 9;

            borderFlair.TopLeft.Y = borderFlair.TopRight.Y = -10;
            // With a height of 230, the bottom flairs sit at y 199.
            borderFlair.BottomLeft.Y = borderFlair.BottomRight.Y = height - 31;
            // Puts the buttons one and a half button heights above the bottom edge; for example, a
            // 40 px holder lands at y 170.
            this.responseButtons.Y = height - 3.0f * this.responseButtons.Height / 2.0f;


            // Centers the 80 px icon: (380 - 80) / 2 = 150.
            icon.X = (width - iconSize) / 2;
            icon.Y = yStart;

            // Stacks the name 15 px below the icon's bottom edge.
            this.text.Y = icon.Y + icon.Height + 15;
            this.text.X = (width - text.TextAreaWidth) / 2f;

            // Centers the cost text, a 5 px gap and the gem icon as one group; a 100 px text with
            // a 20 px gem gives (380 - 125) / 2 = 127.5.
            this.costText.X = (width - (costText.TextWidth + gemIcon.MaxWidth + 5)) / 2f;
            this.costText.Y = text.Y + 25;

            // The gem follows the text after the same 5 px gap and sits 1 px lower.
            this.gemIcon.X = costText.X + costText.TextWidth + 5;
            this.gemIcon.Y = costText.Y + 1;
        }
    }
}
