/*
 * Shows the game credits in a dialog that scrolls them upward in an endless loop. The constructor
 * chooses either a full-screen layout or a boxed 660 by 450 layout from
 * UISettings.LargeCreditsDialog. It then builds the header, the mask and the content holder, and
 * fills the content with one text drawable per header or body section split from the "credits"
 * text define. Show lays out the dialog and, after 3 seconds, starts a cycle: scroll the whole
 * block, wait 3 seconds, scroll another half background height, then reset, fire the credits-seen
 * event, fade in over 3 seconds and repeat. One shared tween runs every stage, so each Init
 * replaces the previous animation and its OnFinish, and Hide stops that tween and the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;

using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using CrusadersGame.User;

namespace CrusadersGame.Dialogs
{
    class CreditsDialog : Dialog
    {
        private Drawable background;
        private Drawable title;
        private Drawable titleShadow;

        private Drawable creditsContentHeader = new Drawable("GameMenuLogo");
        private Drawable creditsBlueBG = new Drawable();

        private Drawable gameCreditsText = new Drawable();
        private Drawable gameCreditsTextShadow = new Drawable();
        /// <summary>
        /// Running y cursor used while stacking text. Afterwards it holds the bottom of the last
        /// text, which sets both the scroll distance and its duration.
        /// </summary>
        private float textPosY;

        private DrawableButton closeButton = new DrawableButton("CornerCloseButton", string.Empty);

        /// <summary>
        /// One tween drives every stage; each stage's OnFinish starts the next one.
        /// </summary>
        private SimpleTween creditsAnimation = new SimpleTween();
        private SimpleTimer timer = new SimpleTimer();

        private Drawable content = new Drawable();
        private Drawable mask = new Drawable();

        string headerTextFont = "Tiamat20";
        string bodyTextFont = "Verdana14";

        /// <summary>
        /// textList records what was taken from the pool so ClearText can remove each item and
        /// return it.
        /// </summary>
        ObjectPool<Drawable> textPool = new ObjectPool<Drawable>();
        private List<Drawable> textList = new List<Drawable>();

        private Drawable glow = new Drawable("UIPhone_ReturnRewardBackground");

        /// <summary>
        /// Pixels per second; every scroll duration is its distance divided by this.
        /// </summary>
        private float scrollSpeed = 80;

        public CreditsDialog(Drawable parentClip) : base(parentClip)
        {
            title = new Drawable();
            title.SetText(CrusadersGameDataSet.Instance.GetTextDefineByKey("button_text_credits"), "Tiamat36", "left");
            titleShadow = new Drawable();
            titleShadow.Tint = Color.black;
            titleShadow.SetText(title.GetText(), "Tiamat36", "left");
            //Multi-Resolution Support
            DialogWidth = (UISettings.LargeCreditsDialog) ? GameSettings.ScreenWidth : 660;
            DialogHeight = (UISettings.LargeCreditsDialog) ? GameSettings.ScreenHeight : 450;
            //Multi-Resolution Support Ended
            dt = new DialogTransitionerExpand(this);
            int dialogX = (GameSettings.ScreenWidth / 2) - (DialogWidth / 2);
            int dialogY = (GameSettings.ScreenHeight / 2) - (DialogHeight / 2);
            ((DialogTransitionerExpand)dt).SetValues(GameSettings.ScreenWidth / 2, GameSettings.ScreenHeight / 2,
            dialogX, dialogY);
            //Multi-Resolution Support
            if(UISettings.LargeCreditsDialog)
            {
                headerTextFont = "Tiamat26";
                bodyTextFont = "Tiamat26";
                // In the large layout the background starts as a plain drawable; Layout gives it a
                // box sprite.
                background = new Drawable();
            }
            else
            {
                background = new Drawable("TitledBackgroundBoxSolid");
            }
            //Multi-Resolution Support Ended
            addChild(background);
            addChild(titleShadow);
            addChild(mask);
            addChild(content);
            addChild(closeButton);
            addChild(title);
            //Multi-Resolution Support
            if(UISettings.LargeCreditsDialog)
            {
                content.addChild(glow);
                content.addChild(creditsContentHeader);
                creditsContentHeader.Y = 80;
            }else
            {
                // A clear box at 95% by 85% of the dialog (627 by 382 for 660 by 450) acts as an
                // invisible container that gives the header and text a width to center in. In the
                // boxed layout the text starts below it, because textPosY begins at its height.
                creditsBlueBG.GetSprite().SetAsBox((int)(this.DialogWidth * .95f), (int)(this.DialogHeight * .85f), Color.clear, Color.clear);
                creditsBlueBG.addChild(creditsContentHeader);
                creditsBlueBG.addChild(gameCreditsTextShadow);
                creditsBlueBG.addChild(gameCreditsText);
                creditsContentHeader.X = (creditsBlueBG.Width - creditsContentHeader.Width) / 2;
                creditsContentHeader.Y = 40;
            }
            //Multi-Resolution Support Ended
            closeButton.MinimumClickRegionSize = 80;
            background.NineRect = new Rect(0.49f, 0.79f, 0.5f, 0.8f);
            background.Width = this.DialogWidth;
            background.Height = this.DialogHeight;
            closeButton.OnClick = OnCloseButtonClicked;
            ClickBackgroundToClose = true;
            // The mask is 90 px shorter than the dialog. Layout puts it at y 80 with the content,
            // so the scrolling text is clipped to that window.
            mask.GetSprite().SetAsBox(this.DialogWidth, this.DialogHeight - 90, Color.blue, Color.blue);
            mask.SetMask(9);
            content.SetMaskedBy(mask, UnityGameEngine.Display.DrawableProperties.Masked.MaskType.Mask);
            // Subtracting the close button's width centers things in the area left of the button.
            creditsContentHeader.X = (background.Width - closeButton.Width - creditsContentHeader.Width) / 2;
            creditsBlueBG.X = (background.Width - closeButton.Width - creditsBlueBG.Width) / 2;
            //Multi-Resolution Support
            if(UISettings.LargeCreditsDialog)
            {
                background.NineRect = Drawable.DefaultNineRect;
            }
            else
            {
                content.addChild(creditsBlueBG);
            }
            //Multi-Resolution Support Ended

            PopulateContentDrawable();
        }

        private void PopulateContentDrawable()
        {
            // The capturing group keeps each <h1>…</h1> block in the split result, and empty
            // pieces are dropped. "<h1>A</h1>body<h1>B</h1>more" therefore yields A, body, B,
            // more. The loop styles even indices as headers and odd ones as body, so the text must
            // begin with a header and alternate.
            string[] credits = Regex.Split(CrusadersGameDataSet.Instance.GetTextDefineByKey("credits"), @"(<h1>[\s\S]+?<\/h1>)").Where(l => l != string.Empty).ToArray();



            //Multi-Resolution Support
            if(UISettings.LargeCreditsDialog)
            {
                textPosY = creditsContentHeader.Y + creditsContentHeader.Height + 80;
            }else
            {
                textPosY = creditsBlueBG.Height;
            }
            //Multi-Resolution Support Ended
            for (int i = 0; i < credits.Length; i++)
            {
                Drawable creditText = textPool.GetNextObject();

                creditText.TextAreaWidth = background.Width * .8f;
                // Header pieces lose their tags, are tinted yellow and get an extra 20 px gap
                // above them.
                if (i % 2 == 0)
                {
                    string textWithoutTags = credits[i].Replace("<h1>", string.Empty).Replace("</h1>", string.Empty);
                    creditText.Tint = new Color(1f, 0.917f, 0);
                    creditText.SetText(textWithoutTags, headerTextFont, "left");
                    creditText.X = (background.Width - closeButton.Width - creditText.TextWidth) / 2;
                    textPosY += 20;
                }
                else
                {
                    creditText.Tint = Color.white;
                    creditText.SetText(credits[i], bodyTextFont, "center");
                    creditText.X = (background.Width - closeButton.Width - creditText.TextAreaWidth) / 2;
                }
                creditText.Y = textPosY;
                // Each piece is placed at the cursor, and the cursor then moves down by the
                // piece's rendered height, so pieces stack without overlapping.
                textPosY += creditText.TextHeight;
                content.addChild(creditText);

                textList.Add(creditText);
            }
            content.TextAreaWidth = background.Width * .8f;
        }

        /// <summary>
        /// Removes each pooled text from the content and returns it to the pool. The list is then
        /// cleared so the same drawables cannot be returned twice.
        /// </summary>
        private void ClearText()
        {
            foreach (var drawable in textList)
            {
                content.removeChild(drawable);
                textPool.ReturnObject(drawable);
            }

            textList.Clear();
        }

        private void OnCloseButtonClicked()
        {
            Hide();
        }

        /// <summary>
        /// Stops the tween and timer after hiding, so no later scroll stage or timer callback runs
        /// while the dialog is closed.
        /// </summary>
        public override void Hide(bool instant = false)
        {
            base.Hide(false);

            this.creditsAnimation.Stop();
            this.timer.Stop();

        }

        public void Show()
        {
            Layout();
            ShowDialog();
            // Alpha is restored because the dialog may have been hidden partway through a fade-in.
            this.content.Alpha = 1.0f;
            this.timer.Start(3.0f, this.StartCreditScroll);
        }

        private void StartCreditScroll()
        {
            // For example, textPosY of 1600 at 80 px per second gives a 20 second scroll.
            float scrollDuration = textPosY / scrollSpeed;
            content.Y = 80;
            // The end value leaves the bottom of the last text at 80 + 0.4 × background height on
            // screen, which is y 260 for a 450 px background.
            creditsAnimation.Init(v => content.Y = v, SimpleTween.EaseLinear, content.Y,
                content.Y - textPosY + (background.Height * 0.4f), scrollDuration);
            creditsAnimation.OnFinish = () =>
            {
                this.timer.Start(3.0f, this.ScrollOffScreen);
            };
        }

        private void ScrollOffScreen()
        {
            // Moves a further half background height; for 450 px that is 225 / 80, about 2.8
            // seconds.
            float scrollDuration = (background.Height / 2) / scrollSpeed;
            creditsAnimation.Init(v => content.Y = v, SimpleTween.EaseLinear, content.Y,
                content.Y - (background.Height / 2),
                scrollDuration);
            creditsAnimation.OnFinish = this.CreditsFadeIn;
        }

        private void CreditsFadeIn()
        {
            // Alpha and position are reset before the fade, so the content reappears at its
            // starting place.
            this.content.Alpha = 0;
            content.Y = 80;
            creditsAnimation.Init(v => this.content.Alpha = v, SimpleTween.EaseLinear, 0, 1.0f, 3);
            creditsAnimation.OnFinish = () =>
            {
                this.StartCreditScroll();
            };
            // Fires on every loop, each time the fade-in begins.
            User.UserData.Instance.EventDispatcher.FireCreditsSeen();
        }

        public void Layout()
        {
            // Centers the title using the larger of its drawable width and its text width.
            title.X = (background.Width - Math.Max(title.Width, title.TextWidth)) / 2;
            title.Y = 10;
            //Multi-Resolution Support
            if(UISettings.LargeCreditsDialog)
            {
                creditsContentHeader.X = (background.Width - creditsContentHeader.Width) / 2;
                glow.ScaleX = 2.0f;
                glow.ScaleY = 1.4f;
                glow.Alpha = 1f;
                glow.X = creditsContentHeader.X + (creditsContentHeader.Width - glow.Width) / 2;
                glow.Y = creditsContentHeader.Y + (creditsContentHeader.Height - glow.Height) / 2;
            }
            //Multi-Resolution Support Ended
            titleShadow.X = title.X + 2;
            titleShadow.Y = title.Y + 2;
            closeButton.X = background.Width - closeButton.Width;
            closeButton.Y = 0;
            content.X = ((background.Width - content.Width) / 2) + 1;
            content.Y = 80;
            // The mask stays at the content's starting position while the content scrolls beneath
            // it, giving a fixed viewing window.
            mask.X = content.X;
            mask.Y = content.Y;
            //Multi-Resolution Support
            if(UISettings.LargeCreditsDialog)
            {
                // In the large layout the background is a box the size of the dialog.
                background.GetSprite().SetAsBox(DialogWidth, DialogHeight, Color.red, new Color(0.1f, 0.1f, 0.1f, 1.0f));
            }
            //Multi-Resolution Support Ended
        }
    }
}
