/*
 * Checks the blessings store dialog: buying with and without confirmation, switching favors with
 * the bumpers, converting the event favor, refunds on reset, pad navigation and a purchase the
 * server refuses. The server, UserData and GameSettings singletons outlive each test. So Open
 * first closes dialogs left open and tells the GameServer to reset the blessings of currency 1,
 * then starts a new Play, presses Start and clicks Blessings. xUnit makes a new instance for every
 * test and calls Dispose after it, which repeats the same cleanup. Assertions read Show text,
 * where quoted strings are texts, bracketed ones are buttons and "> " marks the pad's selected
 * button. Favor(1) is the Sunfather's balance and Favor(2) the Midwinter one.
 */
using System;
using System.Collections.Generic;
using CrusadersGame;
using CrusadersGame.Defs;
using CrusadersGame.User;
using Server;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using Xunit;

namespace Game.Tests
{
    public class BlessingsTests : IDisposable
    {
        /// <summary>
        /// This is the start of the Might entry's name and level in Show; tests append the level
        /// digits and a closing quote.
        /// </summary>
        private const string Might = "\"Blessing of Might\"\n  \"Lvl ";

        /// <summary>
        /// This field holds the latest Play, so CloseDialogs and Dispose can reach it.
        /// </summary>
        private Play play;

        /// <summary>The blessings bought go back to level 0 for the next tests.</summary>
        public void Dispose()
        {
            CloseDialogs();
            ResetOnServer();
        }

        /// <summary>B closes the dialogs left open, so that none takes the pad of the next start.</summary>
        private void CloseDialogs()
        {
            // It stops once Show lists no dialog, and after three presses at most. With no Play
            // yet, it does nothing.
            for (int i = 0; play != null && i < 3 && play.Show().Contains("Dialog: "); i++)
            {
                play.Press(GamepadButton.B);
            }
        }

        private static void ResetOnServer()
        {
            // The reset applies to currency 1 only. Its number is an int here, where the attack
            // data uses long.
            GameServer.Instance.Call("reset_reset_upgrades", new Dictionary<string, object> { { "reset_currency_id", 1 } });
        }

        /// <summary>A new start with the permanent favor's blessings at level 0, the blessings dialog opened from the main menu.</summary>
        private Play Open(bool keepLocalSettings = false)
        {
            CloseDialogs();
            ResetOnServer();
            // The flag goes to the new Play. TheWarningsToggleIsKeptForTheNextStart passes true to
            // see the warnings choice survive into the next start.
            return OpenDialog(new Play(keepLocalSettings));
        }

        private Play OpenDialog(Play started)
        {
            // The field is set before any press, so cleanup still reaches this Play if a later
            // step fails.
            play = started;
            play.Press(GamepadButton.Start);
            Click(play, "Blessings");
            return play;
        }

        private static void Click(Play play, string label)
        {
            // This finds a button by its label anywhere in the screen's display tree and calls
            // OnClick directly, bypassing the pad's selection.
            DisplayTree.FindButton(play.Game.Screen, label).OnClick();
        }

        private static ResetCurrencyDef Favor(int id)
        {
            // It returns the client's own balance object. APurchaseTheServerRefusesIsRolledBack
            // writes to it directly.
            return UserData.Instance.ResetCurrencyHandler.GetResetCurrencyByID(id);
        }

        [Fact]
        public void BuyingABlessingAfterItsWarningSpendsItsCostAndBoostsTheHeroes()
        {
            Open();
            double balance = Favor(1).CurrentAmount;
            double dps = play.Campaign.BaseDPS;

            // A cost of 50 is over one percent of the balance, so a confirmation comes first.
            Click(play, "Buy: 50");
            Assert.Contains("\"Are you sure you want to spend 50 Sunfather's Favor?", play.Show());
            Click(play, "Yes");

            Assert.Equal(balance - 50, Favor(1).CurrentAmount);
            // The balance text uses thousands separators, as the "#,0" format gives.
            Assert.Contains("\"Sunfather's Favor: " + (balance - 50).ToString("#,0") + "\"", play.Show());
            Assert.Contains(Might + "1\"", play.Show());
            // The next level of Might costs double, 100.
            Assert.Contains("[Buy: 100]", play.Show());
            // One level of Might raises the base DPS by 10%.
            Assert.Equal(dps * 1.1, play.Campaign.BaseDPS, 6);

            // A new start reads the level from the server and boosts the heroes from the start.
            CloseDialogs();
            // OpenDialog skips the server reset, so the new start sees the level bought above.
            OpenDialog(new Play());
            Assert.Contains(Might + "1\"", play.Show());
            Assert.Equal(dps * 1.1, play.Campaign.BaseDPS, 6);
        }

        [Fact]
        public void TheBumpersSwitchTheListToTheOtherFavor()
        {
            Open();
            Assert.Contains("<#3001>", play.Show());
            Assert.Contains("<#3003>", play.Show());

            // The Midwinter list shows no Buy buttons.
            play.Press(GamepadButton.RightBump);
            Assert.Contains("\"Midwinter Favor: ", play.Show());
            Assert.DoesNotContain("[Buy: ", play.Show());

            play.Press(GamepadButton.LeftBump);
            Assert.Contains("\"Sunfather's Favor: ", play.Show());
            Assert.Contains("[Buy: 5]", play.Show());
        }

        [Fact]
        public void ConvertingTheEventFavorMovesTheBalancesAndShowsTheConversionAfterTheCooldown()
        {
            Open();
            double permanent = Favor(1).CurrentAmount;
            double eventFavor = Favor(2).CurrentAmount;
            play.Press(GamepadButton.RightBump);
            // After 1.1 s the countdown text has been written.
            play.Tick(1.1f);
            Assert.Contains("\"Time until you are forced to convert: 6d 23h", play.Show());

            string shown = play.Show();
            Assert.Contains("> [Convert]", shown);
            // The convert window stands above the top box and below the context menu.
            Assert.True(shown.IndexOf("[Reset]") < shown.IndexOf("[Convert]") && shown.IndexOf("[Convert]") < shown.IndexOf("\"(A) Select\""));
            play.Press(GamepadButton.A);
            // The first A picks Convert and the second confirms it.
            play.Press(GamepadButton.A);
            Assert.Equal(0, Favor(2).CurrentAmount);
            // Conversion is two for one: 100 Midwinter would add 50 Sunfather's.
            Assert.Equal(permanent + eventFavor / 2, Favor(1).CurrentAmount);
            Assert.Contains("\"Come back once you have earned more Midwinter Favor.\"", play.Show());
            // Once the conversion is done, the selection moves to the warnings toggle.
            Assert.Contains("> [Warnings: On]", play.Show());

            // 601 s passes the cooldown. Switching away and back rebuilds the Midwinter list,
            // which then reports the conversion.
            play.Tick(601);
            play.Press(GamepadButton.LeftBump);
            play.Press(GamepadButton.RightBump);
            Assert.Contains("\"You converted " + eventFavor + " Midwinter Favor into " + eventFavor / 2 + " Sunfather's Favor\"", play.Show());
        }

        [Fact]
        public void OnConsoleTheListIsDrawnAboveTheDialogsBackground()
        {
            Open();
            var list = (Drawable)GamepadManager.Instance.SelectedElement;
            // This climbs from the selected button to the element that sits directly in the
            // Dialog.
            while (!(list.Parent is UnityGameEngine.Dialogs.Dialog))
            {
                list = list.Parent;
            }
            // The background is the dialog's lowest child on console.
            Assert.NotEqual(0, list.Parent.getChildIndex(list));
        }

        [Fact]
        public void ResetRefundsTheBlessingsAndTakesTheirEffectsAway()
        {
            Open();
            double balance = Favor(1).CurrentAmount;
            double dps = play.Campaign.BaseDPS;
            Click(play, "Buy: 5");
            // A cost of 5 needs no confirmation, but 50 does, hence the Yes.
            Click(play, "Buy: 50");
            Click(play, "Yes");
            Assert.NotEqual(dps, play.Campaign.BaseDPS);

            Click(play, "Reset");
            // The refund is the 5 plus the 50 spent.
            Assert.Contains("You will be refunded 55 Sunfather's Favor.", play.Show());
            Click(play, "Yep");

            Assert.Equal(balance, Favor(1).CurrentAmount);
            Assert.Contains("[Buy: 5]", play.Show());
            Assert.Contains(Might + "0\"", play.Show());
            // Without the blessings, the base DPS returns exactly to its value before the
            // purchases.
            Assert.Equal(dps, play.Campaign.BaseDPS);
        }

        [Fact]
        public void TheWarningsToggleIsKeptForTheNextStart()
        {
            Open();
            Click(play, "Warnings: On");
            Assert.Contains("[Warnings: Off]", play.Show());

            // Open still resets the server, but the warnings choice is kept because true keeps the
            // local settings.
            Open(true);
            Assert.Contains("[Warnings: Off]", play.Show());
            Click(play, "Buy: 150");
            // With warnings off, a cost of 150 opens no message box.
            Assert.DoesNotContain("PrettyMessageBox", play.Show());
            Assert.Contains("[Buy: 300]", play.Show());
        }

        [Fact]
        public void ThePadMovesThroughTheListAndTheTopBoxBuysAndCloses()
        {
            Open();
            Assert.Contains("> [Buy: 5]", play.Show());
            // The scroll list sits four parents above the selected button.
            var list = (ScrollWindow<ResetTierDef>)((Drawable)GamepadManager.Instance.SelectedElement).Parent.Parent.Parent.Parent;

            // Stick down moves the selection down the list. Two moves reach the last entry,
            // scrolled to the bottom (1).
            play.Left(0, -1);
            play.Left(0, -1);
            Assert.Contains("> [Buy: 2,000] (disabled)", play.Show());
            Assert.Equal(1, list.GetScrollPercent());
            play.Left(0, 1);
            play.Left(0, 1);
            Assert.Equal(0, list.GetScrollPercent());

            // A buys the selected 5, with no confirmation, and the selection stays on the tier,
            // now priced 10.
            play.Press(GamepadButton.A);
            Assert.Contains("> [Buy: 10]", play.Show());
            // Stick up from the top of the list reaches the warnings toggle in the top box.
            play.Left(0, 1);
            Assert.Contains("> [Warnings: On]", play.Show());

            play.Press(GamepadButton.B);
            Assert.DoesNotContain("BlessingsStoreDialog", play.Show());
        }

        [Fact]
        public void ABlessingTheBalanceDoesNotCoverCannotBeBought()
        {
            Open();
            double balance = Favor(1).CurrentAmount;
            // The balance is under 2,000, so that tier is disabled.
            Assert.Contains("[Buy: 2,000] (disabled)", play.Show());

            play.Left(0, -1);
            play.Left(0, -1);
            // Pressing A on the disabled tier spends nothing and leaves its level at 0.
            play.Press(GamepadButton.A);
            Assert.Equal(balance, Favor(1).CurrentAmount);
            Assert.Contains("\"Blessing of Legends\"\n  \"Lvl 0\"", play.Show());
        }

        [Fact]
        public void CostsOverOnePercentAndOverTenPercentOfTheBalanceAskFirst()
        {
            Open();
            Click(play, "Buy: 5");
            Assert.DoesNotContain("PrettyMessageBox", play.Show());
            Assert.Contains("[Buy: 10]", play.Show());

            Click(play, "Buy: 50");
            Assert.Contains("\"Are you sure you want to spend 50 Sunfather's Favor?", play.Show());
            Click(play, "No");
            Assert.Contains(Might + "0\"", play.Show());

            // The balance is read after the 5 was spent, because the percent shown is taken from
            // the current balance.
            double balance = Favor(1).CurrentAmount;
            Click(play, "Buy: 150");
            // The percent has two decimals. With a balance of 1,000, 150 would show as 15.00%.
            Assert.Contains("\"Are you REALLY sure you want to spend " + (150 / balance * 100).ToString("0.00") + "% of your Sunfather's Favor?", play.Show());
            // "Don't show again" turns the warnings off in GameSettings, which the toggle and the
            // flag then show.
            Click(play, "Don't show again");
            Click(play, "Yes");
            Assert.Contains("[Warnings: Off]", play.Show());
            Assert.Contains("[Buy: 300]", play.Show());
            Assert.True(GameSettings.DontShowUpgradeWarning);
        }

        [Fact]
        public void APurchaseTheServerRefusesIsRolledBack()
        {
            ResetOnServer();
            var started = new Play();
            // The client balance is raised before the dialog opens, so the dialog offers the 5,000
            // tier. The test expects the server to refuse that purchase.
            Favor(1).CurrentAmount = 1000000;
            OpenDialog(started);
            // With warnings off, the purchase is sent without a confirmation box.
            Click(play, "Warnings: On");

            Click(play, "Buy: 5,000");
            Assert.Contains("\"Could not process purchases\"", play.Show());
            // After the refusal, the client balance and level go back to their values before the
            // purchase.
            Assert.Equal(1000000, Favor(1).CurrentAmount);
            Assert.Contains("\"Blessing of Riches\"\n  \"Lvl 0\"", play.Show());
            Assert.Contains("[Buy: 5,000]", play.Show());
        }
    }
}
