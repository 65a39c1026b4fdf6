/*
 * Checks the settings, credits, news and newsletter dialogs opened from the main menu, against
 * both Show() and the player's details at the game server. Open presses Start and clicks a menu
 * button, Click presses a button by its label, and Type appends to the focused text field. Close
 * presses B and asserts that no dialog is left. Each newsletter test first sets the server's state
 * by a direct call, so it starts from a known subscription.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CrusadersGame.Defs;
using CrusadersGame.User;
using Server;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;
using Xunit;

namespace Game.Tests
{
    public class SettingsNewsTests
    {
        [Fact]
        public void SettingsToggleAnOptionThatStaysOnANewStart()
        {
            var play = Open(new Play(), "Settings");
            // The blood option is selected when settings open; A toggles it both in UserOptions
            // and on its label.
            Assert.Contains("> [Blood: On]", play.Show());

            play.Press(GamepadButton.A);
            Assert.True(UserOptions.DisableBlood);
            Assert.Contains("[Blood: Off]", play.Show());

            // Newsletter replaces the settings dialog instead of stacking on top of it.
            Click(play, "Newsletter");
            Assert.Contains("Dialog: NewsletterDialog", play.Show());
            Assert.DoesNotContain("SettingsDialog", play.Show());
            Close(play);

            // A new Play(true) still reads the option as off, and its label says so.
            play = Open(new Play(true), "Settings");
            Assert.True(UserOptions.DisableBlood);
            Assert.Contains("> [Blood: Off]", play.Show());
            Close(play);
        }

        [Fact]
        public void CreditsShowTheDataHeadersAndAreReportedSeenOnce()
        {
            var play = new Play();
            int seen = 0;
            // Counts each CreditsSeen event while the credits run.
            UserData.Instance.EventDispatcher.CreditsSeen += () => seen++;
            Open(play, "Credits");

            string credits = CrusadersGameDataSet.Instance.GetTextDefineByKey("credits");
            // Each <h1> header of the credits text is shown as its own line in the color (1, 0.92,
            // 0).
            foreach (Match header in Regex.Matches(credits, "<h1>(.+?)</h1>"))
            {
                Assert.Contains("\"" + header.Groups[1].Value + "\" (1,0.92,0)", play.Show());
            }

            // After 45 s the dialog is still open and the event has fired exactly once.
            play.Tick(45);
            Assert.Contains("Dialog: CreditsDialog", play.Show());
            Assert.Equal(1, seen);
            Close(play);
        }

        [Fact]
        public void NewsShowTheNewestArticleAndSaveItSeen()
        {
            // Last seen is set to 0 so that the newest article is unread when News opens.
            GameServer.Instance.Call("set_last_news_seen", new Dictionary<string, object> { { "news_id", 0 } });
            var play = Open(new Play(), "News");

            // Sorted by timestamp, the last article is the newest, and opening News saves its ID
            // as last seen.
            List<NewsDef> news = CrusadersGameDataSet.Instance.NewsDefines.OrderBy(def => def.Timestamp).ToList();
            NewsDef newest = news[news.Count - 1];
            Assert.Contains("\"" + newest.Title + "\" (yellow)", play.Show());
            Assert.Contains("\"" + newest.StartDate + "\" (gray)", play.Show());
            Assert.Contains("\"" + newest.Content + "\"", play.Show());
            Assert.Equal(newest.ID, SafeRead.Int(Details(), "last_news_seen"));

            // LeftBump shows the next older article.
            play.Press(GamepadButton.LeftBump);
            Assert.Contains("\"" + news[news.Count - 2].Title + "\" (yellow)", play.Show());
            Close(play);
        }

        [Fact]
        public void NewsletterByPadKeepsAValidAddressAndRefusesAnInvalidOne()
        {
            GameServer.Instance.Call("unsubscribe_newsletter", null);
            var play = new Play();
            play.Press(GamepadButton.Start);
            // From the main menu, four steps up and A open the newsletter dialog.
            for (int i = 0; i < 4; i++)
            {
                play.Left(0, -1);
            }
            play.Press(GamepadButton.A);

            // The invalid text is refused with its message, nothing is stored, and Retry is
            // selected.
            Type("not-an-address");
            play.Press(GamepadButton.A);
            Assert.Contains("\"\"not-an-address\" does not appear to be a valid email address\"", play.Show());
            Assert.Null(SafeRead.GetString(Details(), "newsletter_email"));
            Assert.Contains("> [Retry]", play.Show());

            // The valid address that follows is then stored at the server.
            Type("player@example.com");
            play.Press(GamepadButton.A);
            Assert.Contains("\"Thank you for signing up!\"", play.Show());
            Assert.Equal("player@example.com", SafeRead.GetString(Details(), "newsletter_email"));
            Close(play);
        }

        [Fact]
        public void NewsletterUnsubscribeTakesTheAddressOff()
        {
            SignUp("old@example.com");
            var play = Open(new Play(), "Newsletter");
            Assert.Contains("\"You have already signed up for the newsletter with \"old@example.com\"\"", play.Show());

            // Two clicks on buttons labelled Unsubscribe remove the address from the server.
            Click(play, "Unsubscribe");
            Click(play, "Unsubscribe");
            Assert.Contains("\"You have successfully unsubscribed.\"", play.Show());
            Assert.Null(SafeRead.GetString(Details(), "newsletter_email"));

            // After closing and reopening, the dialog asks for an address again.
            Click(play, "Close");
            Open(play, "Newsletter");
            Assert.Contains("\"Please enter your email below\"", play.Show());
            Close(play);
        }

        [Fact]
        public void NewsletterChangeOfAddressAfterAnInvalidOne()
        {
            SignUp("old@example.com");
            var play = Open(new Play(), "Newsletter");

            // Submitting an invalid address leads to Retry, and the address typed there is stored
            // as the new one.
            Click(play, "Change Email");
            Type("bad");
            Click(play, "Submit");
            Assert.Contains("\"\"bad\" does not appear to be a valid email address\"", play.Show());

            Type("new@example.com");
            Click(play, "Retry");
            Assert.Contains("\"You have successfully changed your email.\"", play.Show());
            Assert.Equal("new@example.com", SafeRead.GetString(Details(), "newsletter_email"));
            Close(play);
        }

        /// <summary>Opens the main menu and clicks a button of it.</summary>
        private static Play Open(Play play, string button)
        {
            play.Press(GamepadButton.Start);
            Click(play, button);
            return play;
        }

        /// <summary>B closes the dialog on top; none is left open for the next test.</summary>
        private static void Close(Play play)
        {
            play.Press(GamepadButton.B);
            Assert.DoesNotContain("Dialog: ", play.Show());
        }

        private static void Click(Play play, string label)
        {
            DisplayTree.FindButton(play.Game.Screen, label).OnClick();
        }

        /// <summary>Types into the focused text field, as the host's `type` does.</summary>
        private static void Type(string text)
        {
            // Appends to whatever the field already holds, keeping its font.
            DrawableTextField field = DrawableTextField.Focused;
            field.SetText(field.GetText() + text, field.GetFont());
        }

        private static void SignUp(string email)
        {
            // Signs up at the server directly, without going through the dialog.
            GameServer.Instance.Call("submit_newsletter_email", new Dictionary<string, object> { { "email", email } });
        }

        /// <summary>The player's state at the game server.</summary>
        private static Dictionary<string, object> Details()
        {
            // SafeRead takes the "details" map out of the server's answer.
            return SafeRead.DictStrObj(GameServer.Instance.Call("get_user_details", null), "details");
        }
    }
}
