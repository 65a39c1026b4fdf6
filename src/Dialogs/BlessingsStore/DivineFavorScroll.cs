/*
 * Shows a horizontal scrolling strip of currency boxes, one for each ResetCurrencyDef, with arrow
 * buttons that step the selection, or bumper prompts on console. Init sorts the caller's list in
 * place, keeps it and adds each def to the ScrollWindow. The ScrollWindow gets a pooled box for
 * each item through GetDrawableFromResetCurrencyDef and hands it back through ReturnDrawable.
 * Every change of selection, whether from a box, an arrow or ShiftSelectedFavour, ends in
 * BoxClicked. BoxClicked is ignored while disabled; otherwise it records the def, notifies
 * defClicked, highlights the matching active box and updates the arrows through SetButtons. The
 * nested ResetCurrencyBox is also used by the convert panel.
 */
using CrusadersGame.Defs;
using CrusadersGame.GameUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    public class DivineFavorScroll : Drawable
    {
        #region ResetCurrencyBox

        /// <summary>
        /// A fixed 56 by 58 tile showing a currency's box graphic over one of two backgrounds:
        /// DivineFavorBG for permanent currencies and EventFavorBG for the others. Clicking the
        /// background reports Def through onClick unless the tile is already selected.
        /// </summary>
        public class ResetCurrencyBox : Drawable
        {
            public const int BoxWidth = 56;
            public const int BoxHeight = 58;

            public ResetCurrencyDef Def;

            /// <summary>
            /// Placed at 5,5 inside the 56 by 58 tile, which leaves 5 pixels on each side and at
            /// the top (5 + 46 + 5 = 56) and 7 pixels at the bottom (5 + 46 + 7 = 58).
            /// </summary>
            UniformScaledGraphic graphic = new UniformScaledGraphic(46, 46);
            Drawable background = new Drawable("DivineFavorBG");
            Drawable eventBackground = new Drawable("EventFavorBG");

            private Action<ResetCurrencyDef> onClick;
            private bool selected = false;
            private bool selectable = true;

            public ResetCurrencyBox()
            {
                this.background.NineRect = Drawable.DefaultNineRect;
                this.eventBackground.NineRect = Drawable.DefaultNineRect;
                this.graphic.MouseEnabled = false;
                this.graphic.MouseChildren = false;

                // Layout runs again each time a graphic finishes loading, reapplying the 46 by 46
                // size and the position.
                this.graphic.Contents.OnGraphicLoaded += (d) => { this.Layout(); };

                // Both backgrounds get the handler because Init keeps only one of them attached at
                // a time; the constructor attaches only the permanent one.
                this.background.Events.MouseClick += this.Clicked;
                this.eventBackground.Events.MouseClick += this.Clicked;

                this.addChild(this.background);
                this.addChild(this.graphic);
            }

            public void SetSelected(bool selected) {
                // A box initialised as not selectable ignores this call and stays unselected, so
                // its clicks still go through.
                if (!this.selectable) {
                    return;
                }

                this.selected = selected;
                // Frame 1 shows selected and frame 0 unselected; both backgrounds are updated so
                // swapping them in Init keeps the state.
                this.background.SetSequence(0, selected ? 1 : 0, true);
                this.eventBackground.SetSequence(0, selected ? 1 : 0, true);
            }

            void Clicked(Drawable e) {
                // Clicking the box that is already selected does nothing, and neither does a box
                // with no def or no callback.
                if (this.onClick != null && this.Def != null && !this.selected) {
                    this.onClick(this.Def);
                }
            }

            /// <summary>
            /// Sets everything up in the window
            /// </summary>
            /// <param name="def"></param>
            /// <param name="onClick"></param>
            public void Init(ResetCurrencyDef def, Action<ResetCurrencyDef> onClick, bool selectable = true) {
                this.selectable = selectable;
                this.onClick = onClick;
                this.Def = def;

                // A null def removes only the graphic, leaving whichever background was attached
                // before.
                if(def == null) {
                    this.graphic.RemoveFromParent();
                }
                else {
                    this.addChild(this.graphic);
                    this.graphic.SetGraphicByID(def.BoxGraphicID);
                    if (def.IsPermanent) {
                        this.eventBackground.RemoveFromParent();
                        // Inserting at index 0 puts the background beneath the graphic, which was
                        // added just before.
                        this.addChildAt(this.background, 0);
                    }

                    else {
                        this.background.RemoveFromParent();
                        this.addChildAt(this.eventBackground, 0);
                    }
                }


                this.Layout();
            }

            public void Layout() {
                this.background.Width = BoxWidth;
                this.background.Height = BoxHeight;
                this.eventBackground.Width = BoxWidth;
                this.eventBackground.Height = BoxHeight;
                this.graphic.X = 5;
                this.graphic.Y = 5;
                this.graphic.SetSize(46, 46);
            }
        }
        #endregion


        /// <summary>
        /// Holds the defs as items and draws them through the source and return callbacks set in
        /// the constructor.
        /// </summary>
        private ScrollWindow<ResetCurrencyDef> scrollWindow = new ScrollWindow<ResetCurrencyDef>("Chat_ScrollButton", "ScrollBG", "Button_TinyDarkGray", false, 2);
        private DrawableButton leftButton = new DrawableButton("Button_SimpleYellow", String.Empty);
        private DrawableButton rightButton = new DrawableButton("Button_SimpleYellow", String.Empty);
        private UniformScaledGraphic leftButtonIcon = new UniformScaledGraphic("Icon_ScrollArrow");
        private UniformScaledGraphic rightButtonIcon = new UniformScaledGraphic("Icon_ScrollArrow");
        private ConsoleButton leftBump = new ConsoleButton();
        private ConsoleButton rightBump = new ConsoleButton();

        private System.Action<ResetCurrencyDef> defClicked;
        /// <summary>
        /// Holds the same list object passed to Init, after it has been sorted, so the arrows and
        /// the stepping follow the sorted order.
        /// </summary>
        private IEnumerable<ResetCurrencyDef> defs;
        private ResetCurrencyDef selectedDef;
        private bool enabled;

        private ObjectPool<ResetCurrencyBox> boxPool = new ObjectPool<ResetCurrencyBox>();
        /// <summary>
        /// Only the boxes currently handed to the scroll window; BoxClicked updates the highlight
        /// on these alone, and boxes fetched later read selectedDef themselves.
        /// </summary>
        private List<ResetCurrencyBox> activeBoxes = new List<ResetCurrencyBox>();

        /// <summary>
        /// Index used for console stepping; Init sets it only on console, and it becomes -1 when
        /// the selected def is not in the list.
        /// </summary>
        public int selectedFavor;

        public DivineFavorScroll() {
            this.scrollWindow.DisplayItemReturn = this.ReturnDrawable;
            this.scrollWindow.DisplayItemSource = this.GetDrawableFromResetCurrencyDef;
            this.scrollWindow.Enabled = true;
            this.scrollWindow.Horz = true;
            // The strip scrolls horizontally with no scroll bar, so the arrows or bumpers are the
            // only stepping controls.
            this.scrollWindow.RemoveScrollBar();

            this.leftButtonIcon.MouseChildren = this.leftButtonIcon.MouseEnabled = false;
            this.rightButtonIcon.MouseChildren = this.rightButtonIcon.MouseEnabled = false;

            this.leftButton.OnClick = () => { this.ScrollButtonClicked(true); };
            this.rightButton.OnClick = () => { this.ScrollButtonClicked(false); };

            this.addChild(this.scrollWindow);
            this.addChild(this.leftButton);
            this.addChild(this.rightButton);
            this.addChild(this.leftButtonIcon);
            this.addChild(this.rightButtonIcon);

            // On console the arrow buttons and icons are taken off again and replaced by the
            // bumper prompts.
            if(GameSettings.IsConsole){
                this.removeChild(this.leftButton);
                this.removeChild(this.rightButton);
                this.removeChild(this.leftButtonIcon);
                this.removeChild(this.rightButtonIcon);

                this.leftBump.Init(new ConsoleButtonData(GamepadButton.LeftBump));
                this.addChild(this.leftBump);

                this.rightBump.Init(new ConsoleButtonData(GamepadButton.RightBump));
                this.addChild(this.rightBump);
            }
        }

        /// <summary>
        /// Finds selectedDef's index in defs and selects the neighbour through BoxClicked; for [A,
        /// B, C] with B selected, right picks C, while C selected and right does nothing. If
        /// selectedDef is not in the list, nothing happens; Init must run before this is called,
        /// because defs is read directly.
        /// </summary>
        private void ScrollButtonClicked(bool left) {
            if (!left) {
                for (int i = 0; i < this.defs.Count(); i++) {
                    if (this.defs.ElementAt(i) == this.selectedDef) {
                        if (i == this.defs.Count() - 1) {
                            return;
                        }
                        this.BoxClicked(this.defs.ElementAt(i + 1));
                        break;
                    }
                }
            }
            else {
                for (int i = this.defs.Count() - 1; i >= 0; i--) {
                    if (this.defs.ElementAt(i) == this.selectedDef) {
                        if (i == 0) {
                            return;
                        }
                        this.BoxClicked(this.defs.ElementAt(i - 1));
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// The list passed in is sorted in place and stored by reference, so the caller's list
        /// order changes too. SetButtons runs after the sort, so the arrow states use the sorted
        /// order.
        /// </summary>
        public void Init(List<ResetCurrencyDef> defs, ResetCurrencyDef selected, Action<ResetCurrencyDef> defClicked, bool enabled) {
            this.defClicked = defClicked;
            this.defs = defs;
            this.enabled = enabled;
            this.scrollWindow.Clear();
            this.selectedDef = selected;

            // The sort happens before the items are added, so the strip displays them in sorted
            // order.
            defs.Sort(this.SortCurrencyDefs);
            this.SetButtons();

            defs.ForEach((def) => {
               // Each item gets a 61-wide slot at the box height of 58.
               this.scrollWindow.AddItem(def, 61, ResetCurrencyBox.BoxHeight);
            });

            if (GameSettings.IsConsole) {
                this.selectedFavor = defs.IndexOf(selected);
            }
        }

        /// <summary>
        /// Permanent currencies come first (weight 20), then currencies with a positive balance
        /// (weight 5). Ties go to the higher ID first. Example: two permanent currencies with the
        /// same balance state give -20+20, then -1 if a.ID &gt; b.ID, so a is placed first, and +1
        /// if a.ID &lt; b.ID.
        /// </summary>
        private int SortCurrencyDefs(ResetCurrencyDef a, ResetCurrencyDef b) {
            // Permanence outweighs balance: a permanent currency with zero balance against a
            // non-permanent one with a positive balance gives -20 + 5 = -15, plus or minus 1,
            // which stays negative, so the permanent currency comes first.
            int val = 0;

            if(a.IsPermanent) {
                val -= 20;
            }

            if(b.IsPermanent) {
                val += 20;
            }

            if(a.CurrentAmount > 0) {
                val -= 5;
            }

            if(b.CurrentAmount > 0) {
                val += 5;
            }

            if(a.ID > b.ID) {
                val--;
            }
            else if(a.ID < b.ID) {
                val++;
            }

            return val;
        }

        /// <summary>
        /// While disabled, BoxClicked ignores all input and SetButtons leaves both arrows disabled
        /// and greyed.
        /// </summary>
        public void SetEnabled(bool enabled) {
            this.enabled = enabled;
            this.SetButtons();
        }

        /// <summary>
        /// Reached from box clicks, the arrows and console stepping; the callback runs before the
        /// boxes are highlighted, and it only runs while the strip is enabled.
        /// </summary>
        public void BoxClicked(ResetCurrencyDef def) {
            if (!this.enabled) {
                return;
            }

            this.selectedDef = def;
            if (this.defClicked != null) {
                this.defClicked(def);
            }
            this.activeBoxes.ForEach((box) => {
                box.SetSelected(box.Def == def);
            });

            this.SetButtons();
        }

        /// <summary>
        /// Both arrows start disabled and greyed; only when enabled and selectedDef is found is
        /// right enabled unless the selection is last, and left unless it is first. With a single
        /// def, both stay disabled.
        /// </summary>
        private void SetButtons() {
            this.rightButton.Enabled = false;
            this.leftButton.Enabled = false;
            this.rightButtonIcon.Greyscale = true;
            this.leftButtonIcon.Greyscale = true;
            for (int i = 0; i < this.defs.Count(); i++) {
                if (this.defs.ElementAt(i) == this.selectedDef && this.enabled) {
                    this.rightButton.Enabled = i != this.defs.Count() - 1;
                    this.rightButtonIcon.Greyscale = !this.rightButton.Enabled;
                    this.leftButton.Enabled = i != 0;
                    this.leftButtonIcon.Greyscale = !this.leftButton.Enabled;
                    break;
                }
            }
        }

        /// <summary>
        /// Every box drawn here is selectable and routes clicks to BoxClicked; its highlight comes
        /// from the current selectedDef.
        /// </summary>
        private ResetCurrencyBox GetDrawableFromResetCurrencyDef(ResetCurrencyDef def) {
            ResetCurrencyBox box = this.boxPool.GetNextObject();
            this.activeBoxes.Add(box);
            box.Init(def, this.BoxClicked);
            box.SetSelected(def == this.selectedDef);
            return box;
        }

        private void ReturnDrawable(Drawable d) {
            // The cast depends on the scroll window handing back only boxes made by
            // GetDrawableFromResetCurrencyDef.
            ResetCurrencyBox box = (ResetCurrencyBox)d;
            this.activeBoxes.Remove(box);
            this.boxPool.ReturnObject(box);
        }

        public int ScrollHeight {
            get { return ResetCurrencyBox.BoxHeight; }
        }

        /// <summary>
        /// The left button keeps its current X; the right one is set to width - 30, and the scroll
        /// window fills the gap 5 pixels past the left button. With width 400 and the left button
        /// at 0, the window is 400 - 35 - 30 = 335 wide.
        /// </summary>
        public void Layout(int width, int height = 0) {
            this.leftButton.SetWidth(30);
            this.leftButton.SetHeight(58);
            this.leftButtonIcon.X = this.leftButton.X + (this.leftButton.Width - this.leftButtonIcon.MaxWidth) / 2;
            this.leftButtonIcon.Y = this.leftButton.Y + (this.leftButton.Height - this.leftButtonIcon.MaxHeight) / 2 - 1;

            // Mirrors the right arrow by forcing ScaleX negative; its X adds MaxWidth where the
            // left icon's X subtracts it.
            this.rightButtonIcon.ScaleX = -1f * Math.Abs(this.rightButtonIcon.ScaleX);
            this.rightButton.SetWidth(30);
            this.rightButton.SetHeight(58);
            this.rightButton.X = width - 30;
            this.rightButtonIcon.X = this.rightButton.X + (this.rightButton.Width + this.rightButtonIcon.MaxWidth) / 2 + 1;
            this.rightButtonIcon.Y = this.rightButton.Y + (this.rightButton.Height - this.rightButtonIcon.MaxHeight) / 2;

            this.scrollWindow.X = this.leftButton.X + this.leftButton.Width + 5;
            this.scrollWindow.Y = 2;

            int scrollWindowWidth = (int)(width - ((this.leftButton.X + this.leftButton.Width + 5) + this.rightButton.Width));

            this.scrollWindow.Layout(scrollWindowWidth, ResetCurrencyBox.BoxHeight);

            // On console the scroll window is laid out again between the bumpers, with an 8-pixel
            // gap on each side, so its width is the gap between them minus 16.
            if (GameSettings.IsConsole) {
                this.leftBump.X = 0;
                this.leftBump.Y = this.scrollWindow.Y + (this.scrollWindow.Height - this.leftBump.Height) / 2;
                this.rightBump.X = width - this.rightBump.Width;
                this.rightBump.Y = this.leftBump.Y;

                scrollWindowWidth = (int)((this.rightBump.X - (this.leftBump.X + this.leftBump.Width)) - 16);
                this.scrollWindow.Layout(scrollWindowWidth, ResetCurrencyBox.BoxHeight);

                this.scrollWindow.X = this.leftBump.X + this.leftBump.Width + 8;
            }
        }

        /// <summary>
        /// Only the sign of shift matters; the index moves by one within bounds, and the neighbour
        /// is chosen by ScrollButtonClicked from selectedDef. With three defs and selectedFavor at
        /// 2, a positive shift does nothing.
        /// </summary>
        public void ShiftSelectedFavour(int shift) {
            if(shift < 0 && this.selectedFavor > 0) {
                this.selectedFavor--;
                this.ScrollButtonClicked(true);
            } else if(shift > 0 && this.selectedFavor < this.defs.Count() - 1) {
                this.selectedFavor++;
                this.ScrollButtonClicked(false);
            }
        }

        public void EnableConsoleButtons(bool enable) {
            // Toggles both bumper prompts together.
            this.leftBump.Enabled = this.rightBump.Enabled = enable;
        }
    }
}
