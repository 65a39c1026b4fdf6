/*
 * Builds the panel where the player picks a target deity currency for a source currency and then
 * presses a convert button. Init records the source, rebuilds the pooled deity boxes through
 * SetSelectableDeitys and lays out again using the last size given to Layout. Picking a box goes
 * through DeitySelected, which sets the target icon, refreshes the amount text and highlights only
 * the matching box. The button raises OnConvert with the current source and target, while
 * SetCanConvert and SetNote let the owner control the button state and the note. Layout stacks
 * every part top to bottom and remembers the size so later Init and SetNote calls can repeat it.
 */
using CrusadersGame.Defs;
using CrusadersGame.Dialogs.BlessingsStore;
using CrusadersGame.GameUtils;
using CrusadersGame.User;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.BlessingsStore.Convert {
    public class BlessingConvertPanel : Drawable {

        /// <summary>
        /// Must be assigned before the button can be clicked, because the click handler invokes it
        /// with no null check.
        /// </summary>
        public Action<ResetCurrencyDef, ResetCurrencyDef> OnConvert;
        /// <summary>
        /// Set by Init, while convertingTo is set by DeitySelected; SetAmountConvert writes nothing
        /// until both are non-null.
        /// </summary>
        private ResetCurrencyDef convertingFrom;
        private ResetCurrencyDef convertingTo;

        /// <summary>
        /// Stored by Layout so Init and SetNote can lay out again at the same size; both are zero
        /// until Layout is first called.
        /// </summary>
        protected int lastWidth;
        protected int lastHeight;

        /// <summary>
        /// This is the text that should be above the select deity text
        /// </summary>
        protected Drawable selectDeityText = new Drawable();

        /// <summary>
        /// The deitys that can be selected to convert into
        /// </summary>
        protected List<DivineFavorScroll.ResetCurrencyBox> selectableDeitys = new List<DivineFavorScroll.ResetCurrencyBox>();

        /// <summary>
        /// Recycles deity boxes between Init calls; SetSelectableDeitys returns every old box here
        /// before taking new ones.
        /// </summary>
        protected ObjectPool<DivineFavorScroll.ResetCurrencyBox> deityPool = new ObjectPool<DivineFavorScroll.ResetCurrencyBox>();

        /// <summary>
        /// This the text that should be above the currency we are converted to
        /// </summary>
        protected Drawable youWillReceiveText = new Drawable();

        /// <summary>
        /// This is the icon of the currency we are converting from
        /// </summary>
        protected UniformScaledGraphic fromCurrencyIcon = new UniformScaledGraphic();

        /// <summary>
        /// This is the icon of the arrow that should go between the two icons
        /// </summary>
        protected UniformScaledGraphic arrowGraphic = new UniformScaledGraphic();

        /// <summary>
        /// This is the icon of the currency we will convert to
        /// </summary>
        protected UniformScaledGraphic toCurrencyIcon = new UniformScaledGraphic();

        /// <summary>
        /// The text that should go above the button and the note
        /// </summary>
        protected BlessingConvertNote note = new BlessingConvertNote();

        /// <summary>
        /// This Drawable is how much of the target currency will be recieved
        /// </summary>
        protected Drawable amountToConvertTo = new Drawable();

        /// <summary>
        /// This is what the player will click to convert
        /// </summary>
        protected DrawableButton convertButton = new PadButton("Button_SimpleGreen", String.Empty);

        /// <summary>
        /// Sized and centred on the arrow in Layout, and added as the first child in the
        /// constructor.
        /// </summary>
        protected UniformScaledGraphic convertGlow = new UniformScaledGraphic("BlessingsDialog_Convert_Glow");

        /// <summary>
        /// Sets the fixed texts, fonts and tints and the click handler once, then adds the
        /// children; per-currency content is filled in later by Init.
        /// </summary>
        public BlessingConvertPanel() {
            this.youWillReceiveText.SetText("You will receive", "Tiamat18");
            this.selectDeityText.SetText("Select a Deity", "Tiamat16");
            this.convertButton.MatchTextSize = false;
            this.convertButton.SetButtonText("Convert", "Tiamat14");
            // Reads the fields at click time, so it always sends the latest source and the
            // selected target.
            this.convertButton.OnClick = () => { this.OnConvert(this.convertingFrom, this.convertingTo); };

            // Placeholder text that SetAmountConvert replaces once both currencies are known.
            this.amountToConvertTo.SetText("x9.99e123 Torm's Favor", GameUtils.UIConstants.TiamatFont.Tiamat26);

            this.arrowGraphic.SetGraphicByName("BlessingsDialog_Convert_Arrow");
            this.arrowGraphic.Tint = Utils.CreateColor(135, 197, 251);

            this.selectDeityText.Tint = Utils.CreateColor(226, 0, 0);
            this.youWillReceiveText.Tint = this.selectDeityText.Tint;

            // Starts with empty texts; SetNote later fills in the note or removes it.
            this.note.Init(String.Empty, "Verdana12", String.Empty, "Verdana11");

            this.addChild(this.convertGlow);
            this.addChild(this.selectDeityText);
            this.addChild(this.youWillReceiveText);
            this.addChild(this.fromCurrencyIcon);
            this.addChild(this.toCurrencyIcon);
            this.addChild(this.arrowGraphic);
            this.addChild(this.amountToConvertTo);
            this.addChild(this.convertButton);
            this.addChild(this.note);
        }

        /// <summary>
        /// convertingFrom must be non-null because its OutlinedGraphicID is read at once;
        /// selectedDef, when given, becomes the target instead of the first box.
        /// </summary>
        public void Init(List<ResetCurrencyDef> selectableDefs, ResetCurrencyDef convertingFrom, ResetCurrencyDef selectedDef = null) {
            this.convertingFrom = convertingFrom;
            this.fromCurrencyIcon.SetGraphicByID(convertingFrom.OutlinedGraphicID);

            this.SetSelectableDeitys(selectableDefs, selectedDef);

            // Runs after the selection is made, so every fresh Init leaves the button disabled
            // until the owner calls SetCanConvert.
            this.convertButton.Enabled = false;

            // Uses the size stored by the last Layout call, so new boxes are placed without the
            // owner calling Layout again.
            this.Layout(this.lastWidth, this.lastHeight);
        }

        private void SetSelectableDeitys(List<ResetCurrencyDef> selectableDefs, ResetCurrencyDef selectedDef = null) {
            // Takes every old box off the display and returns it to the pool before new ones are
            // drawn from it.
            this.selectableDeitys.ForEach(d => { d.RemoveFromParent(); this.deityPool.ReturnObject(d); });
            this.selectableDeitys.Clear();

            // Resets the label text while keeping its current font.
            this.youWillReceiveText.SetText("You will receive", this.youWillReceiveText.GetFont());

            if (selectableDefs.Count > 0) {
                foreach (ResetCurrencyDef def in selectableDefs) {
                    // Null entries are skipped, so the box list can be shorter than
                    // selectableDefs.
                    if (def == null) {
                        continue;
                    }

                    DivineFavorScroll.ResetCurrencyBox box = this.deityPool.GetNextObject();
                    // Passes DeitySelected as the click callback, so clicking a box comes back
                    // here to change the target.
                    box.Init(def, this.DeitySelected, true);

                    this.addChild(box);

                    this.selectableDeitys.Add(box);
                }

                if (selectedDef == null) {
                    // With no requested selection, the first box created, meaning the first
                    // non-null def, becomes the target.
                    selectedDef = this.selectableDeitys[0].Def;
                }
            }

            // With an empty list and no selectedDef, nothing is selected and convertingTo keeps
            // whatever it held before.
            if (selectedDef != null) {
                this.DeitySelected(selectedDef);
            }
        }

        /// <summary>
        /// A selectedDef that is not in the list still becomes the target; in that case no box is
        /// shown as selected.
        /// </summary>
        private void DeitySelected(ResetCurrencyDef selected) {
            this.convertingTo = selected;
            this.toCurrencyIcon.SetGraphicByID(selected.OutlinedGraphicID);
            this.SetAmountConvert();

            foreach (var box in this.selectableDeitys) {
                box.SetSelected(box.Def == selected);
            }
        }

        /// <summary>
        /// The amount is convertingFrom.GetConversionAmount for the target's ID, formatted as a big
        /// number and prefixed with "x"; the target name is wrapped in braces and passed with a
        /// highlight colour, centred.
        /// </summary>
        private void SetAmountConvert() {
            if (this.convertingFrom == null || this.convertingTo == null) {
                return;
            }

            this.amountToConvertTo.SetTextWithHighlightFormating("x" + Utils.FormatBigNumber(this.convertingFrom.GetConversionAmount(this.convertingTo.ID), true) + " {" + this.convertingTo.Name + "}", Utils.CreateColor(125, 196, 249), this.amountToConvertTo.GetFont(), "center");
        }

        public void SetNote(String mainText, String secondaryText) {
            // When both texts are empty the note is removed and no new layout is done; otherwise
            // it is filled in, added back and the panel is laid out again.
            if (mainText.Equals(String.Empty) && secondaryText.Equals(String.Empty)) {
                this.note.RemoveFromParent();
                return;
            }

            this.note.Init(mainText, "Verdana12", secondaryText, "Verdana11");
            this.addChild(this.note);

            this.Layout(this.lastWidth, this.lastHeight);
        }

        /// <summary>
        /// Only toggles the button; whoever calls this decides when converting is allowed.
        /// </summary>
        public void SetCanConvert(bool canConvert) {
            this.convertButton.Enabled = canConvert;
        }

        /// <summary>The convert button, as a pad element.</summary>
        public IEnumerable<IGamepadElement> GetAllGamepadElements() {
            return new[] { (IGamepadElement)this.convertButton };
        }

        /// <summary>
        /// Positions are chained from the top down, with each part placed relative to the bottom
        /// edge of the part above, so the order of these steps matters.
        /// </summary>
        public void Layout(int width, int height) {
            this.lastWidth = width;
            this.lastHeight = height;

            this.selectDeityText.Y = 16;
            this.selectDeityText.CenterHorizontally(0, width, this.selectDeityText.TextWidth);

            int deityRowY = this.selectDeityText.GetYMax() + 3;
            // The boxes go in one horizontal row starting at deityRowY, spread over the full panel
            // width.
            LayoutUtils.RepeatObjectsHorizontally<DivineFavorScroll.ResetCurrencyBox>(this.selectableDeitys, 0, 14, null, deityRowY, true, width);

            this.youWillReceiveText.TextAreaWidth = width;
            this.youWillReceiveText.RecenterText();
            this.youWillReceiveText.X = 0;
            // Uses the fixed box height rather than measuring the boxes, placing the label 20
            // pixels below the row.
            this.youWillReceiveText.Y = deityRowY + DivineFavorScroll.ResetCurrencyBox.BoxHeight + 20;

            this.fromCurrencyIcon.SetSize(72, 72, 1);
            this.fromCurrencyIcon.X = 0;
            this.fromCurrencyIcon.Y = this.youWillReceiveText.GetYMax() + 3;

            this.arrowGraphic.SetSize(53, 30, 1);
            this.arrowGraphic.X = this.fromCurrencyIcon.GetXMax() + 20;
            this.arrowGraphic.CenterVertically(this.fromCurrencyIcon.Y, this.fromCurrencyIcon.MaxHeight, this.arrowGraphic.MaxHeight);

            this.toCurrencyIcon.SetSize(72, 72, 1);
            this.toCurrencyIcon.X = this.arrowGraphic.GetXMax() + 20;
            this.toCurrencyIcon.Y = this.fromCurrencyIcon.Y;

            // fromCurrencyIcon starts at X 0, so toCurrencyIcon.GetXMax() is the width of the icon
            // row; if the row ends at 237 and width is 400, extraX is (400 - 237) / 2 = 81, and
            // all three items shift right by 81 to centre the row.
            int extraX = (width - (this.toCurrencyIcon.GetXMax())) / 2;
            this.fromCurrencyIcon.X += extraX;
            this.arrowGraphic.X += extraX;
            this.toCurrencyIcon.X += extraX;

            this.amountToConvertTo.TextAreaWidth = width;
            // Runs after TextAreaWidth is set, so the centred amount text uses the current width.
            this.SetAmountConvert();
            this.amountToConvertTo.Y = this.toCurrencyIcon.GetYMax() + 5;

            this.convertButton.SetWidth(192);
            this.convertButton.SetHeight(66);
            this.convertButton.CenterHorizontally(0, width, this.convertButton.Width);
            // Centres the button in the space between the amount text and the bottom edge; if the
            // text ends at 300 and height is 500, Y is 300 + (500 - 300 - 66) / 2 = 367.
            this.convertButton.Y = this.amountToConvertTo.GetYMax() + (height - this.amountToConvertTo.GetYMax() - this.convertButton.Height) / 2;

            this.convertGlow.SetSize(392, 190, 1);
            this.convertGlow.CenterHorizontallyOn(this.arrowGraphic, this.arrowGraphic.MaxWidth, this.convertGlow.MaxWidth);
            this.convertGlow.CenterVerticallyOn(this.arrowGraphic, this.arrowGraphic.MaxHeight);

            this.note.X = 10;
            // The note is laid out at a fixed 252 by 83 before its height is read, so that it can
            // be anchored 10 pixels above the bottom edge.
            this.note.Layout(252, 83);
            this.note.Y = height - 10 - this.note.GetHeight();
        }
    }
}
