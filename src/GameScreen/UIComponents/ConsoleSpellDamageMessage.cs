/*
 * Shows a fading on-screen message giving the rise or fall in click damage, labelled spell damage,
 * as an amount and a percentage. Every call to SpellDamageChanged shows a message while the
 * component is enabled; while disabled it only moves the baseline. After 5 seconds (at once if
 * nothing changed) the text fades over one second, and the baseline then resets to the current
 * click damage.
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
    public class ConsoleSpellDamageMessage : Drawable
    {
        ConsoleCountingText spellDamageText = new ConsoleCountingText();

        /// <summary>
        /// Baseline the change is measured from; newSpellDamage is the value being reported.
        /// </summary>
        double spellDamage;
        double newSpellDamage;
        
        SimpleTimer fadeTimer = new SimpleTimer();
        SimpleTween fadeTween = new SimpleTween();


        private bool enabled = true;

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


        public ConsoleSpellDamageMessage()
        {
            addChild(spellDamageText);

            spellDamageText.TextAreaWidth = GameSettings.ScreenWidth;
        }


        public void Init(ActiveCampaignData activeCampaignData)
        {
            this.spellDamage = activeCampaignData.ClickDamage;
        }


        public void SpellDamageChanged(ActiveCampaignData activeCampaignData)
        {
            if (!Enabled)
            {
                // Keeps the baseline current, so re-enabling does not report changes made while
                // disabled.
                this.spellDamage = activeCampaignData.ClickDamage;
                return;
            }

            this.newSpellDamage = activeCampaignData.ClickDamage;

            // A running fade is cancelled and the text made fully visible again, so a new change
            // interrupts the old message.
            if (this.fadeTween.Active)
            {
                this.fadeTween.Stop();
            }
            this.spellDamageText.Alpha = 1.0f;
            bool SpellDamageIncrease = this.newSpellDamage >= this.spellDamage;


            // For example, going from 40 to 50 gives 25.0, and from 50 to 40 gives -20.0.
            double SpellDamageChangePercent = ((this.newSpellDamage) / (this.spellDamage) * 100) - 100;

            SpellDamageChangePercent = Math.Round(SpellDamageChangePercent, 1);


            this.spellDamageText.Prefix = "Spell Damage " + (SpellDamageIncrease ? "Increased" : "Decreased") + " by ";
            this.spellDamageText.SetValues(this.newSpellDamage - this.spellDamage, SpellDamageChangePercent, true, "Tiamat36", "center");

            float duration = 5.0f;

            // A message for no change starts fading at once.
            if ((this.newSpellDamage - this.spellDamage) == 0)
            {
                duration = 0;
            }

            fadeTimer.Start(duration, () => { fade(activeCampaignData); });
        }

        private void fade(ActiveCampaignData activeCampaignData)
        {
            this.fadeTween.Init((a) => { this.spellDamageText.Alpha = a; }, SimpleTween.EaseLinear, 1.0f, 0.0f, 1.0f);
            this.fadeTween.OnFinish = () =>
            {
                // The baseline resets only after the fade ends. A change arriving during the 5
                // second wait is therefore measured from the old baseline, and the message shows
                // the total change.
                this.spellDamage = activeCampaignData.ClickDamage;
                this.spellDamageText.SetValues(0, 0, false, null, null);
                this.spellDamageText.SetValues(0, 0, true, null, null);
            };
        }
    }
}
