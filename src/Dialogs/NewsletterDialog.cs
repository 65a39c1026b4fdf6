/*
 * Runs a newsletter sign-up flow as a short sequence of screens drawn into one FancyIconDisplay.
 * Show picks the sign-up screen or, when the user has already signed up, a screen offering change,
 * unsubscribe or close. Each screen re-initialises the display with its texts, its text field
 * state and a button list whose actions are paired by position, then lays it out. Submitting
 * validates the typed address and sends it through UserData. It then moves to the success screen
 * passed in, or to the invalid-address screen with a retry.
 */
using System;
using System.Collections.Generic;
using CrusadersGame.Dialogs;
using CrusadersGame.GameUtils;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs
{
    public class NewsletterDialog : UnityGameEngine.Dialogs.Dialog
    {
        private bool showIcon;
        private FancyIconDisplay fancyIconDisplay = new FancyIconDisplay();
        private SimpleTimer timer = new SimpleTimer();
        /// <summary>
        /// Phrase appended to the sign-up text; Show replaces it before any screen is built.
        /// </summary>
        private string exclusiveContent = "get exclusive content";
        private UniformScaledGraphic exclusiveContentGraphic = new UniformScaledGraphic();

        public NewsletterDialog(UnityGameEngine.Display.Drawable parentClip)
            : base(parentClip)
        {
            addChild(fancyIconDisplay);
        }

        public void Show()
        {
            // Show turns the reward graphic on and sets the phrase, so the sign-up text ends
            // "...events, and get Hitch!" and the graphic is added as the display content.
            showIcon = true;
            exclusiveContent = "get Hitch";
            exclusiveContentGraphic.SetGraphicByID(1027, 1);
            if (!UserData.Instance.SignedUpForNewsLetter)
            {
                ShowSignUpForNewsletter();
            }
            else
            {
                ShowYouveAlreadySignedUp(UserData.Instance.NewsletterEmail);
            }
            ShowDialog();
        }

        /// <summary>
        /// Closing also stops the timer and removes the email text field; the screens that take
        /// input add the field again.
        /// </summary>
        public override void Hide(bool instant = false)
        {
            base.Hide(instant);
            timer.Stop();
            fancyIconDisplay.RemoveTextField();
        }

        private void ShowSignUpForNewsletter()
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "Keep up to date with exciting new content, events, and " + exclusiveContent + "!", "Please enter your email below");
            fancyIconDisplay.SetFonts("Tiamat20", "Verdana14", "Verdana12");
            fancyIconDisplay.AddTextField();

            // The reward graphic is attached as the display's content only on the first sign-up
            // screen.
            if (showIcon)
            {
                fancyIconDisplay.Content = exclusiveContentGraphic;
                fancyIconDisplay.addChild(fancyIconDisplay.Content);
            }
            // Submit carries ShowThankYouForSigningUpMessage as its success step. The change-email
            // screen passes ShowSuccessfulEmailChange instead, so one submit path serves both
            // flows.
            fancyIconDisplay.SetButtons(new List<string> { "Submit", "Cancel" },
                    new List<Action> { () => SubmitEmail(() => { ShowThankYouForSigningUpMessage(); }), () => { Hide(false); } });
            LayoutDisplay();
        }

        private void ShowYouveAlreadySignedUp(string email)
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "You have already signed up for the newsletter with \"" + email + "\"", "");
            fancyIconDisplay.SetFonts("Tiamat20", "Verdana14", "Verdana12");
            fancyIconDisplay.RemoveTextField();
            // Buttons and actions pair by index: Change Email reopens the address field,
            // Unsubscribe asks for confirmation, and Close hides the dialog.
            fancyIconDisplay.SetButtons(new List<string> { "Change Email", "Unsubscribe", "Close" },
                new List<Action> { () => ShowResignUpForNewsletter(), () => ShowUnsubscribeAreYouSure(), () => { Hide(false); } });
            LayoutDisplay();
        }

        private void ShowUnsubscribeAreYouSure()
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "Are you sure you would like to unsubscribe?", "You will no longer receive notifications for new events and exclusive content.");
            fancyIconDisplay.SetFonts("Tiamat20", "Verdana14", "Verdana12");
            fancyIconDisplay.RemoveTextField();
            fancyIconDisplay.SetButtons(new List<string> { "Unsubscribe", "Cancel" },
                new List<Action> { () => Unsubscribe(() => { ShowSuccessfulUnsubscribe(); }), () => { Hide(false); } });
            LayoutDisplay();
        }

        private void ShowSuccessfulUnsubscribe()
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "You have successfully unsubscribed.", "");
            fancyIconDisplay.SetFonts("Tiamat20", "Verdana14", "Verdana12");
            fancyIconDisplay.RemoveTextField();
            fancyIconDisplay.SetButtons(new List<string> { "Close" }, new List<Action> { () => { Hide(false); } });
            LayoutDisplay();
        }
        private void ShowResignUpForNewsletter()
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "Please enter a new email.", "");
            fancyIconDisplay.SetFonts("Tiamat20", "Verdana14", "Verdana12");
            fancyIconDisplay.AddTextField();
            fancyIconDisplay.SetButtons(new List<string> { "Submit", "Cancel" },
                    new List<Action> { () => SubmitEmail(() => { ShowSuccessfulEmailChange(); }), () => { Hide(false); } });
            LayoutDisplay();
        }

        private void ShowSuccessfulEmailChange()
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "You have successfully changed your email.", "We hope you enjoy the exclusive content and updates on new contents!");
            fancyIconDisplay.SetFonts("Tiamat20", "Verdana14", "Verdana12");
            fancyIconDisplay.RemoveTextField();
            fancyIconDisplay.SetButtons(new List<string> { "Close" }, new List<Action> { () => { Hide(false); } });
            LayoutDisplay();
        }

        /// <summary>
        /// Reached from a failed local check or a refused request. Retry resubmits with the same
        /// success step, so a retry in the change-email flow still ends on the email-change screen.
        /// </summary>
        private void ShowInvalidEmailMessage(string email, Action onSuccess)
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "\"" + email + "\" does not appear to be a valid email address", "Try re-entering your email");
            fancyIconDisplay.AddTextField();
            fancyIconDisplay.SetButtons(new List<string> { "Retry", "Close" },
                new List<Action> { () => SubmitEmail(onSuccess), () => { Hide(false); } });
            LayoutDisplay();
        }

        /// <summary>
        /// Shown while an unsubscribe request is pending; with the buttons disabled, the request
        /// cannot be sent again from this screen.
        /// </summary>
        private void ShowProcessingMessage()
        {
            fancyIconDisplay.SetDescription("Processing...");
            fancyIconDisplay.DisableButtons();
            LayoutDisplay();
        }

        private void ShowThankYouForSigningUpMessage()
        {
            fancyIconDisplay.Init(702, "Newsletter Sign-Up",
                "Thank you for signing up!", "");
            fancyIconDisplay.RemoveTextField();
            fancyIconDisplay.SetButtons(new List<string> { "Close" }, new List<Action> { () => { Hide(false); } });
            LayoutDisplay();
        }

        private void LayoutDisplay()
        {
            fancyIconDisplay.Layout(360, -1, 30);
        }

        /// <summary>
        /// The address is checked locally first. Only a valid address is sent, and an invalid one
        /// goes straight to the retry screen without a request.
        /// </summary>
        private void SubmitEmail(Action onSuccess)
        {
            string email = fancyIconDisplay.GetTextFromTextField();
            if (Utils.IsValidEmail(email))
            {
                Subscribe(email, () => { onSuccess(); });
            }
            else
            {
                ShowInvalidEmailMessage(email, onSuccess);
            }
        }

        private void Subscribe(string email, Action whenDone)
        {

            // Only a successful response reaches the success screen; a refused or failed request
            // shows the address as not valid, with a retry.
            UserData.Instance.SubmitNewsletterEmail(email, (d) => { if (SafeRead.Bool(d, "success")) whenDone(); else ShowInvalidEmailMessage(email, whenDone); });
        }

        private void Unsubscribe(Action whenDone)
        {
            ShowProcessingMessage();
            // A failed unsubscribe returns to the already-signed-up screen with the stored
            // address.
            UserData.Instance.UnsubscribeNewsletter((d) => { if (SafeRead.Bool(d, "success")) whenDone(); else ShowYouveAlreadySignedUp(UserData.Instance.NewsletterEmail); });
        }
    }
}
