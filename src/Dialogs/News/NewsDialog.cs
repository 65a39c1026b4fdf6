/*
 * Shows a dialog of news articles from the game data set: a large framed picture, a title, a date,
 * body text, optional action buttons and a row of tabs with one tab per article. Show sorts the
 * articles oldest first, records the newest as last seen, rebuilds the tab row and selects the
 * newest tab. Each tab calls NewsItemClicked, which calls ShowNews to fill the text and rebuild
 * the buttons, and Layout then places everything. On console builds the close button and the news
 * buttons are dropped, and the shoulder bumpers step between tabs.
 */
using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.GameUtils;
using CrusadersGame.States;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameUtils;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.News
{
    public class NewsDialog : Dialog, IGamepadElementOwner
    {
        /// <summary>
        /// Nine-sliced frame behind the whole dialog; Layout grows its height when the active
        /// article has buttons, and on console recomputes it from the content.
        /// </summary>
        private Drawable background = new Drawable("TitledBackgroundBoxSolid");

        private DrawableButton closeButton = new DrawableButton("CornerCloseButton");

        private Drawable title;
        private Drawable textBG = new Drawable("BGThin");
        private Drawable imageBG = new Drawable("BGThin");
        private Drawable imageMask = new Drawable("BGThin");
        private Drawable titleText = new Drawable();
        private Drawable dateText = new Drawable();
        private Drawable contentsText = new Drawable();

        private readonly int FixedWidth = 620;
        private readonly int OriginalHeight = 585;
        /// <summary>
        /// Picture loaded from the article's URL and drawn only where imageMask covers, so it stays
        /// inside the framed image area.
        /// </summary>
        private DrawableWebGraphic newsImage = new DrawableWebGraphic();
        /// <summary>
        /// Tabs in the same order as newsDefs, so a tab's list index is its article's index; the
        /// Drawables are kept and reused across Show calls.
        /// </summary>
        private List<Drawable> newsOptions = new List<Drawable>();
        /// <summary>
        /// Index of the highlighted tab, or -1 when NewsItemClicked gets a tab not in the list; the
        /// bumper handlers clamp it back into range.
        /// </summary>
        private int selectedNews;

        /// <summary>
        /// Action-button pool that grows to the largest button count seen so far and is reused by
        /// index in ShowNews.
        /// </summary>
        private List<NewsButton> buttons = new List<NewsButton>();
        private UserData userData;
        private List<NewsDef> newsDefs;
        private NewsDef activeNews;

        /// <summary>
        /// Layout places buttons one spacing below the text panel and one spacing apart, and adds
        /// spacing plus height to the dialog height when an article has buttons.
        /// </summary>
        private const int button_width = 100;
        private const int button_height = 35;
        private const int button_spacing = 8;

        private ConsoleButton leftBump = new ConsoleButton();
        private ConsoleButton rightBump = new ConsoleButton();

        public NewsDialog(Drawable parentClip) : base(parentClip)
        {
            DialogWidth = FixedWidth;
            DialogHeight = OriginalHeight;

            background.NineRect = new Rect(.49f, .79f, .50f, .80f);
            background.Width = DialogWidth;
            background.Height = DialogHeight;

            // Inner picture size and frame border. The frame is the picture plus one border on
            // each side (556 by 218) and the mask is the picture minus one border on each side
            // (544 by 206), so with the frame at X 32, from (620 - 556) / 2, the mask starts at 38
            // and leaves 6 pixels of frame on every side.
            var w = 550;
            var h = 212;
            var borderW = 3;

            imageBG.NineRect = Drawable.DefaultNineRect;
            imageBG.Width = w + borderW * 2;
            imageBG.Height = h + borderW * 2;

            imageMask.NineRect = Drawable.DefaultNineRect;
            imageMask.Width = w - borderW * 2;
            imageMask.Height = h - borderW * 2;

            textBG.NineRect = Drawable.CenterNineRect;
            textBG.Width = imageBG.Width;
            textBG.Height = 235;

            imageMask.SetMask(7);
            newsImage.SetMaskedBy(imageMask, DrawableProperties.Masked.MaskType.Mask);

            imageBG.X = (DialogWidth - imageBG.Width) / 2;
            imageBG.Y = 70;

            imageMask.X = imageBG.X + borderW * 2;
            imageMask.Y = imageBG.Y + borderW * 2;

            // The picture is anchored at the mask's top-left corner, so a picture larger than the
            // mask is cropped at its right and bottom.
            newsImage.X = imageMask.X;
            newsImage.Y = imageMask.Y;

            addChild(background);
            addChild(imageMask);
            addChild(imageBG);
            addChild(textBG);

            title = new Drawable();
            title.SetText(CrusadersGameDataSet.Instance.GetTextDefineByKey("quick_button_news_tooltip"),
                "Tiamat36", "left");
            addChild(title);

            closeButton.MinimumClickRegionSize = 80;
            addChild(closeButton);
            closeButton.OnClick = CloseClicked;

            ClickBackgroundToClose = true;

            addChild(newsImage);
            addChild(titleText);
            addChild(dateText);
            addChild(contentsText);

            // The text panel sits 45 below the picture frame, at Y 333 (70 + 218 + 45); the gap
            // holds the tab row that Show places at 291.
            textBG.X = imageBG.X;
            textBG.Y = imageBG.Y + imageBG.Height + 45;

            // Placeholder texts stay until ShowNews replaces them; each line is stacked under the
            // one before it by its text height.
            titleText.SetText("There's no news to display!", "Tiamat22",
                "left");
            titleText.Tint = Color.yellow;
            titleText.X = textBG.X + (2 * borderW);
            titleText.Y = textBG.Y + 3;

            dateText.SetText("00/00/0000", "Verdana14", "left");
            dateText.Tint = Color.gray;
            dateText.X = textBG.X + (2 * borderW);
            dateText.Y = titleText.Y + titleText.TextHeight;

            contentsText.SetText("Sorry!", "Verdana14", "left");
            contentsText.X = textBG.X + (2 * borderW);
            contentsText.Y = dateText.Y + dateText.TextHeight;
            contentsText.TextAreaWidth = imageBG.Width - (borderW * 4);

            // On console the close button gives way to bumper glyphs and an empty bottom context
            // menu, which Layout places under the dialog.
            if (GameSettings.IsConsole)
            {
                removeChild(closeButton);
                leftBump.Init(new ConsoleButtonData(GamepadButton.LeftBump, null));
                rightBump.Init(new ConsoleButtonData(GamepadButton.RightBump, null));
                addChild(leftBump);
                addChild(rightBump);

                SetBottomContextMenu(new ConsoleButtonData[] { }, true, true);
                addChild(bottomContextMenu);
            }
        }

        private void CloseClicked()
        {
            Hide();
        }

        public void Show(UserData userData)
        {
            this.userData = userData;
            newsDefs = CrusadersGameDataSet.Instance.NewsDefines;
            // Sorted ascending by Timestamp, so the last entry is the newest; it is the one shown
            // and stored as last seen.
            newsDefs.Sort((NewsDef a, NewsDef b)
                =>
            { return a.Timestamp.CompareTo(b.Timestamp); });
            if (newsDefs.Count > 0)
            {
                ShowNews(newsDefs[newsDefs.Count - 1]);
                userData.SetLastNewsSeen(newsDefs[newsDefs.Count - 1].ID);
            }
            // The tab row starts 3 below the picture frame and is centred: with 5 articles of
            // width 46, x = (620 - 230) / 2 = 195, which puts the tabs at 195, 241, 287 and so on.
            var y = (int)(imageBG.Y + imageBG.Height) + 3;

            int size = 46;
            var x = (DialogWidth - (newsDefs.Count * size))/2;

            // Tabs from an earlier Show are detached first; the Drawables are kept and reused by
            // index below, so click handlers are attached only once per tab. A placeholder of an
            // empty Show has no handler, so it is dropped.
            for (var i = 0; i < newsOptions.Count; ++i)
            {
                removeChild(newsOptions[i]);
            }
            newsOptions.RemoveAll(option => option.GraphicName == "BGThin");

            for (var j = 0; j < newsDefs.Count; ++j)
            {
                Drawable tab = null;
                if (newsOptions.Count > j)
                {
                    tab = newsOptions[j];
                }
                else
                {
                    tab = new Drawable("UIPhone_Missions_EquipmentBox");
                    newsOptions.Add(tab);
                    tab.Events.MouseDown += NewsItemClicked;
                }
                tab.X = x + (j * size);
                tab.Y = y;
                addChild(tab);
            }
            // With no articles a placeholder tab is added so there is something to select, and the
            // default "no news" text stays. The next Show drops it again.
            if (newsDefs.Count == 0)
            {
                newsOptions.Add(new Drawable("BGThin"));
                NewsItemClicked(newsOptions[0]);
            }
            else
            {
                NewsItemClicked(newsOptions[newsDefs.Count - 1]);
                selectedNews = newsDefs.Count - 1;
            }

            Layout();
            ShowDialog();
        }

        /// <summary>
        /// Selects a tab. It shows the tab's article when the tab maps to one, puts every tab on
        /// frame 0 and the chosen tab on frame 1, and stores the tab's index. The placeholder tab
        /// of an empty list has index 0 but no article, so only the frames change. A tab that is
        /// not in the list gives index -1.
        /// </summary>
        void NewsItemClicked(Drawable e)
        {
            var index = newsOptions.IndexOf(e);
            if (index >= 0 && index < newsDefs.Count)
            {
                ShowNews(newsDefs[index]);
            }
            for (var i = 0; i < newsOptions.Count; i++)
            {
                newsOptions[i].gotoAndStop(0);
            }
            e.gotoAndStop(1);
            selectedNews = index;
        }

        /// <summary>
        /// Fills the text fields from one article and rebuilds its action buttons. Every pooled
        /// button is detached first, then the first Buttons.Count are relabelled and attached in
        /// order. The attached buttons are therefore always a prefix of the pool, which Layout
        /// relies on.
        /// </summary>
        public void ShowNews(NewsDef def)
        {
            activeNews = def;
            //set the image

            newsImage.LoadFromURL(def.PictureURL);

            titleText.SetText(def.Title, "Tiamat22", "left");
            dateText.SetText(def.StartDate, "Verdana18", "left");
            contentsText.SetText(def.Content, "Verdana14", "left");

            if (GameSettings.IsConsole)
            {
                // On console the body is set again in the larger font, reading back the text that
                // was just set.
                contentsText.SetText(contentsText.GetText(), "Verdana18", "left");
            }

            foreach (var b in buttons)
            {
                removeChild(b);
            }

            for (var i = 0; i < def.Buttons.Count; ++i)
            {
                if (buttons.Count <= i)
                {
                    buttons.Add(new NewsButton("Button_SimpleBlue"));
                    buttons[i].MatchTextSize = false;
                    buttons[i].UseDropShadow = true;
                    buttons[i].DropShadowTint = UIConstants.ButtonColors.BlueShadow;
                    buttons[i].SetDimensions(button_width, button_height);
                    buttons[i].ClickCallback = NewsButtonClicked;
                    buttons[i].OnClick = buttons[i].OnClicked;

                }
                buttons[i].details = def.Buttons[i];
                // A label longer than 7 characters turns MatchTextSize on: "Read more" (9
                // characters) does, "Open" (4 characters) does not.
                buttons[i].MatchTextSize = buttons[i].details.Text.Length > 7;
                buttons[i].SetButtonText(buttons[i].details.Text, "Tiamat14", "left");

                addChild(buttons[i]);
            }
            // On console the buttons are detached again, so no action buttons show there and
            // Layout's button loop stops at once.
            if (GameSettings.IsConsole)
            {
                foreach (var b in buttons)
                {
                    removeChild(b);
                }
            }
            Layout();
        }

        /// <summary>
        /// Each call recomputes positions from the current sizes and content, so ShowNews and Show
        /// both run it after changing content.
        /// </summary>
        public void Layout()
        {
            title.X = (background.Width - Math.Max(title.Width, title.TextWidth)) / 2;
            title.Y = 10;

            closeButton.X = background.Width - closeButton.Width;
            closeButton.Y = 0;

            // With buttons the frame grows by one row: 585 + 8 + 35 = 628.
            if (activeNews != null && activeNews.Buttons.Count > 0)
            {
                background.Height = OriginalHeight + button_spacing + button_height;
            }
            else
            {
                background.Height = OriginalHeight;
            }

            int lastX = (int)textBG.X;

            // Buttons run left to right from the text panel's left edge, 8 apart. The loop stops
            // at the first detached button because ShowNews attaches only a prefix of the pool.
            foreach (var button in buttons)
            {
                if (!button.HasParent)
                    break;

                button.X = lastX;
                button.Y = textBG.Y + textBG.Height + button_spacing;
                lastX += (int)button.Width + button_spacing;
            }

            if (GameSettings.IsConsole)
            {
                // Bumper glyphs sit 8 outside the first and last tabs and are centred on the tab
                // row's height.
                if (newsOptions.Count > 0)
                {
                    leftBump.X = newsOptions[0].X - leftBump.Width - 8;
                    leftBump.Y = newsOptions[0].Y + (newsOptions[0].Height - leftBump.Height) / 2;

                    rightBump.X = newsOptions[newsOptions.Count - 1].X + newsOptions[newsOptions.Count - 1].Width + 8;
                    rightBump.Y = leftBump.Y;

                }
                // On console the text panel and frame shrink to fit the text. The panel is the
                // three text heights plus 10, and the frame is the sum of the header text, the
                // picture frame, the bumper row, the text panel and a 38 margin.
                textBG.Height = titleText.TextHeight + dateText.TextHeight + contentsText.TextHeight + 10;

                background.Height = title.TextHeight + imageBG.Height +
                                    leftBump.Height + textBG.Height + 38;

                bottomContextMenu.Layout(DialogWidth, 60);
                bottomContextMenu.X = background.X;
                bottomContextMenu.Y = background.Y + background.Height;
            }
        }

        /// <summary>
        /// Pooled action button that carries its article's button details and, when clicked, hands
        /// them to ClickCallback, which the dialog sets to NewsButtonClicked.
        /// </summary>
        private class NewsButton : DrawableButton
        {
            public NewsDef.ButtonDetails details;

            public Action<NewsDef.ButtonDetails> ClickCallback;

            public NewsButton(String graphic = "", String text = "") : base(graphic, text)
            {
                // With an empty graphic name the engine Init is skipped.
                if (graphic != String.Empty)
                {
                    Init(graphic, text, "Tiamat14");
                }
            }

            public void OnClicked()
            {
                if (ClickCallback != null)
                    ClickCallback(details);
            }
        }
        /// <summary>
        /// Runs a news button's action. "openChangeLog" closes this dialog and opens the changelog;
        /// "openURL" asks for confirmation and opens details.URL only on Ok. Any other action does
        /// nothing.
        /// </summary>
        private void NewsButtonClicked(NewsDef.ButtonDetails details)
        {

            switch (details.Action)
            {
                case "openChangeLog":
                    Hide();
                    GameDialogs.Instance.ShowChangelogDialog(userData);
                    break;

                case "openURL":
                    GameDialogs.Instance.ShowPrettyMessageBox("Link will open a new browser tab", "Ok", "Cancel",
                        ok =>
                    {
                        if (ok)
                        {
                            userData.ActiveCampaignData.GameController.Game.OpenURL(details.URL);
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// On a press, the left bumper moves one tab back and the right bumper one tab forward,
        /// clamped to the ends: on tab 0 of 4, left stays on 0, and on tab 3, right stays on 3.
        /// Other buttons and modes fall through to the base dialog.
        /// </summary>
        public override bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (mode == GamepadButtonMode.Pressed)
            {
                switch (button)
                {
                    case GamepadButton.LeftBump:
                        var i = Math.Max(selectedNews - 1, 0);
                        NewsItemClicked(newsOptions[i]);
                        return true;
                    case GamepadButton.RightBump:
                        i = Math.Min(selectedNews + 1, (newsOptions.Count - 1));
                        NewsItemClicked(newsOptions[i]);
                        return true;
                }
            }

            return base.OnGamepadOwnerButton(button, mode);
        }

        /// <summary>
        /// Axis input is never consumed by this dialog.
        /// </summary>
        public override bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            return false;
        }

        /// <summary>
        /// The bumpers are enabled only while this dialog is the gamepad focus owner.
        /// </summary>
        protected override void ChangeFocusEvent(IGamepadElementOwner newOwner)
        {
            base.ChangeFocusEvent(newOwner);
            leftBump.Enabled = rightBump.Enabled = this == newOwner;
        }
    }
}
