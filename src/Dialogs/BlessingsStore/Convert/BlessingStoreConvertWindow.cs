/*
 * Hosts the conversion UI for one event currency and shows one of three views: the result of the
 * most recent conversion, the convert panel, or a message asking the player to come back later.
 * Init stores the callback and currency and calls ReInit, which picks the view from the currency's
 * state. The panel's OnConvert first runs the stored callback, then calls ReInit with the same
 * pair so the view reflects the new state. A per-frame Update, registered in the constructor,
 * counts down a timer and refreshes the note text and button state through
 * SetNoteTextAndConvertButton. Layout sizes the background and insets both panels by 5 pixels on
 * each side.
 */
using CrusadersGame.Defs;
using CrusadersGame.GameUtils;
using CrusadersGame.User;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityGameEngine.Core;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.BlessingsStore.Convert
{
    class BlessingStoreConvertWindow : Drawable
    {
        /// <summary>
        /// Set by Init; the convert panel's OnConvert invokes it with no null check, so Init must
        /// run before a conversion can be clicked.
        /// </summary>
        private Action<ResetCurrencyDef, ResetCurrencyDef> onConvertClicked;
        private Drawable background = new Drawable("FancyInnerContainerBox");

        private Drawable nothingToShowText = new Drawable();

        private BlessingConvertPanel convertPanel = new BlessingConvertPanel();
        private BlessingConvertedPanel convertedPanel = new BlessingConvertedPanel();

        /// <summary>
        /// Stored by Init for the timer refresh; ReInit receives the currency as a parameter
        /// instead of reading this field.
        /// </summary>
        private ResetCurrencyDef eventCurrency;

        /// <summary>
        /// Set by ReInit; while true, the timer refresh returns without touching the note or the
        /// button.
        /// </summary>
        private bool showingMostRecentConvert = false;

        /// <summary>
        /// Reduced each frame by the elapsed time; when it drops below zero the note refresh runs
        /// and the timer resets to 1.
        /// </summary>
        private float noteTimer = 1;

        public BlessingStoreConvertWindow() {
            this.addChild(this.background);
            this.addChild(this.convertPanel);

            this.background.NineRect = Drawable.DefaultNineRect;

            // The callback runs before ReInit, so ReInit checks the state after the conversion;
            // passing b as selectedDef keeps the same target selected if the convert panel is
            // shown again.
            this.convertPanel.OnConvert = (a, b) => { this.onConvertClicked(a, b); ReInit(a, b); };

            EnterFrameManager.Instance.Add(this, Update);
        }

        public void Init(ResetCurrencyDef eventCurrency, Action<ResetCurrencyDef, ResetCurrencyDef> onConvertClicked) {
            this.onConvertClicked = onConvertClicked;
            this.eventCurrency = eventCurrency;
            ReInit(eventCurrency);
        }

        private void ReInit(ResetCurrencyDef eventCurrency, ResetCurrencyDef selectedDef = null) {
            ResetCurrencyDef.ConvertData recentConvert = eventCurrency.GetMostRecentConvertData();
            // The result view is shown only when conversion data exists, the cooldown is zero and
            // the balance is zero; any positive balance goes to the convert panel instead.
            this.showingMostRecentConvert = recentConvert != null && eventCurrency.GetTimeUntilCanConvert() == 0 && eventCurrency.CurrentAmount == 0;

            // All three views are removed first, so only the one added below is shown.
            this.nothingToShowText.RemoveFromParent();
            this.convertedPanel.RemoveFromParent();
            this.convertPanel.RemoveFromParent();

            if (this.showingMostRecentConvert) {
                this.addChild(this.convertedPanel);

                // The currency received in that conversion is looked up by the ID stored in the
                // conversion data.
                var newCurrency = UserData.Instance.ResetCurrencyHandler.GetResetCurrencyByID(recentConvert.ResetCurrencyID);
                this.convertedPanel.Init(eventCurrency, newCurrency, recentConvert);
            }

            else if (eventCurrency.CurrentAmount > 0) {
                this.addChild(this.convertPanel);

                // Each convert-to ID is mapped to its def; the panel skips any null results, and
                // selectedDef keeps the previous target after a conversion.
                this.convertPanel.Init(eventCurrency.GetAllConvertToCurrencies().Select((id) => { return CrusadersGameDataSet.Instance.GetResetCurrencyDefByID(id); }).ToList(), eventCurrency, selectedDef);
            }

            else {
                this.addChild(this.nothingToShowText);
                this.nothingToShowText.SetText("Come back once you have earned more " + eventCurrency.Name + ".", "Tiamat18");
            }
        }


        private void SetNoteTextAndConvertButton() {
            // Nothing to refresh before Init or while the result view is shown.
            if (this.eventCurrency == null || this.showingMostRecentConvert) {
                return;
            }

            // True only when the active campaign's adventure uses this currency as its reset
            // currency.
            bool onAdventure = UserData.Instance.ActiveCampaignData != null
                && UserData.Instance.ActiveCampaignData.AdventureDef != null
                && UserData.Instance.ActiveCampaignData.AdventureDef.CampaignDef.ResetCurrencyID == this.eventCurrency.ID;

            string mainText = string.Empty;
            string secondaryText = string.Empty;
            bool canConvert = false;

            // mainText gives the reason converting is blocked, either being on that adventure or
            // having a balance of zero or less; the timing text below is chosen separately.
            if (onAdventure) {
                mainText = "(Cannot convert while on an adventure that uses this divine favor)";
            }

            else if (this.eventCurrency.CurrentAmount <= 0) {
                mainText = "(Cannot convert 0 favor)";
            }

            double timeUntilConvert;
            // Cases in order: while the cooldown runs, converting is blocked; while the force
            // timer runs, it needs a positive balance and no matching adventure; after both end
            // and off the adventure, it is allowed; on the adventure, the expression evaluates to
            // false.
            if((timeUntilConvert = this.eventCurrency.GetTimeUntilCanConvert()) > 0) {
                string convText = Utils.FormatTime((long)timeUntilConvert, largestOnly: false, showAllTimes: false);

                if (convText.Equals(String.Empty)) {
                    // Falls back to the largest-unit-only format when the full format comes back
                    // empty.
                    convText = Utils.FormatTime((long)timeUntilConvert, largestOnly: true, showAllTimes: false);
                }

                secondaryText = "Time until you can convert: " + convText;
                canConvert = false;
            }
            else if ((timeUntilConvert = eventCurrency.GetTimeUntilForceConvert()) > 0) {
                string forceText = Utils.FormatTime((long)timeUntilConvert, largestOnly: false, showAllTimes: false);

                if (forceText.Equals(String.Empty)) {
                    forceText = Utils.FormatTime((long)timeUntilConvert, largestOnly: true, showAllTimes: false);
                }

                secondaryText = "Time until you are forced to convert: " + forceText;
                canConvert = this.eventCurrency.CurrentAmount > 0.0d && !onAdventure;
            }
            else if (!onAdventure) {
                secondaryText = "You are being forced to convert";
                canConvert = true;
            }
            else {
                secondaryText = string.Empty;
                canConvert = this.eventCurrency.CurrentAmount > 0.0d && !onAdventure;
            }


            // The timing text goes in the note's main slot and the reason in its secondary slot;
            // when both are empty the panel removes the note.
            this.convertPanel.SetNote(secondaryText, mainText);
            this.convertPanel.SetCanConvert(canConvert);
        }

        /// <summary>The convert panel's pad elements, while the panel is shown in the dialog.</summary>
        public IEnumerable<IGamepadElement> GetAllGamepadElements() {
            // Returns an empty array unless both this window and the convert panel are attached to
            // a parent.
            return this.HasParent && this.convertPanel.HasParent ? this.convertPanel.GetAllGamepadElements() : new IGamepadElement[0];
        }

        public void Layout(int width, int height) {
            this.background.Width = width;
            this.background.Height = height;

            this.convertPanel.X = 5;
            this.convertPanel.Y = 5;
            this.convertPanel.Layout(width - 10, height - 10);

            this.convertedPanel.X = 5;
            this.convertedPanel.Y = 5;
            // The result panel is laid out even while it is hidden, so it is already in place when
            // ReInit shows it.
            this.convertedPanel.Layout(width - 10, height - 10);

            this.nothingToShowText.CenterHorizontallyOn(this.background);
            this.nothingToShowText.CenterVerticallyOn(this.background);
        }

        /// <summary>
        /// Runs every frame from the registration in the constructor, so the note and button state
        /// are refreshed about once per timer period.
        /// </summary>
        private void Update(float timeElapsed) {
            this.noteTimer -= timeElapsed;
            if(this.noteTimer < 0) {
                this.SetNoteTextAndConvertButton();
                this.noteTimer = 1f;
            }
        }
    }
}
