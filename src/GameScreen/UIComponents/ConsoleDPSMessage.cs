/*
 * Shows a fading on-screen message giving the rise or fall in the campaign's base DPS after a user
 * action, as an amount and a percentage. Callers call Init once, then UserActionEvent before an
 * action and DPSChanged after each DPS change. A change shows a message only when a user action
 * flagged it. Other changes either move the baseline or, while a message is up, are stored in
 * nonUserActionDPSChange so they are left out of the shown difference. The message fades out after
 * 5 seconds (at once if nothing changed), and the baseline then resets to the current DPS.
 */
using System;

using UnityGameEngine.Display;
using UnityGameEngine.Utilities;
using UnityGameEngine.Audio;
using UnityGameEngine.Spine;

using CrusadersGame.Defs;
using CrusadersGame.User;
using System.Timers;

namespace CrusadersGame.GameScreen.UIComponents
{
    public class ConsoleDPSMessage : Drawable
    {
        ConsoleCountingText dpsText = new ConsoleCountingText();

        /// <summary>
        /// Baseline the change is measured from; newDps is the value the current message compares
        /// against it.
        /// </summary>
        double dps;
        double newDps;

        bool userAction;
        double userActionDPSChange;
        /// <summary>
        /// Part of the current DPS that came from changes without a user action while a message was
        /// active.
        /// </summary>
        double nonUserActionDPSChange;

        SimpleTimer fadeTimer = new SimpleTimer();
        SimpleTween fadeTween = new SimpleTween();


        /// <summary>
        /// Marks a zero baseline DPS, so a message shows a 100 percent rise (0 when nothing rose)
        /// instead of dividing by zero.
        /// </summary>
        bool showHundred;

        private bool enabled = true;

        /// <summary>
        /// True while the message is waiting to fade or fading.
        /// </summary>
        public bool Active
        {
            get
            {
                if (this.fadeTimer.Active || this.fadeTween.Active)
                {
                    return true;
                }
                return false;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }


        public ConsoleDPSMessage()
        {
            addChild(dpsText);

            dpsText.TextAreaWidth = GameSettings.ScreenWidth;
        }


        public void Init(ActiveCampaignData activeCampaignData)
        {
            this.dps = activeCampaignData.BaseDPS;

            this.showHundred = this.dps == 0;
        }


        /// <summary>
        /// When disabled no flag is set, so the next change only moves the baseline.
        /// </summary>
        public void UserActionEvent(ActiveCampaignData activeCampaignData)
        {
            if (!Enabled)
            {
                return;
            }

            userAction = true;
        }


        public void DPSChanged(ActiveCampaignData activeCampaignData)
        {
            if (this.userAction)
            {
                ShowMessage(activeCampaignData);
            }
            else
            {
                if (this.Active)
                {
                    // The update sets the field to BaseDPS minus newDps. If newDps is 150 and
                    // BaseDPS becomes 170, the field becomes 20, and the next ShowMessage
                    // subtracts it.
                    this.nonUserActionDPSChange += (activeCampaignData.BaseDPS - this.newDps - this.nonUserActionDPSChange);
                }
                else
                {
                    this.dps = activeCampaignData.BaseDPS;
                    this.showHundred = dps == 0;
                    this.nonUserActionDPSChange = 0;
                }
            }

            // The flag covers a single change only.
            this.userAction = false;
        }


        public void ShowMessage(ActiveCampaignData activeCampaignData)
        {
            this.newDps = activeCampaignData.BaseDPS - this.nonUserActionDPSChange;

            if (this.fadeTween.Active)
            {
                this.fadeTween.Stop();
            }
            this.dpsText.Alpha = 1.0f;
            bool DPSIncrease = this.newDps >= this.dps;

            // From a zero baseline a rise is shown as 100 percent, and no rise as 0.
            double DPSChangePercent = this.showHundred ? (this.newDps > this.dps ? 100 : 0) : ((this.newDps) / (this.dps) * 100) - 100;

            DPSChangePercent = Math.Round(DPSChangePercent, 1);


            this.dpsText.Prefix = "DPS " + (DPSIncrease ? "Increased" : "Decreased") + " by ";
            this.dpsText.SetValues(this.newDps - this.dps, DPSChangePercent, true, "Tiamat36", "center");

            float duration = 5.0f;

            if ((this.newDps - this.dps) == 0)
            {
                duration = 0;
            }

            fadeTimer.Start(duration, () => { fadeDPS(activeCampaignData); });
        }

        private void fadeDPS(ActiveCampaignData activeCampaignData)
        {
            this.fadeTween.Init((a) => { this.dpsText.Alpha = a; }, SimpleTween.EaseLinear, 1.0f, 0.0f, 1.0f);
            this.fadeTween.OnFinish = () =>
            {
                this.dpsText.SetValues(0, 0, false, null, null);
                this.dpsText.SetValues(0, 0, true, null, null);
                // The baseline resets only after the fade ends, so changes shown before that are
                // measured from the older baseline.
                this.dps = activeCampaignData.BaseDPS;
                this.showHundred = dps == 0;
                this.nonUserActionDPSChange = 0;
            };
        }
    }
}
