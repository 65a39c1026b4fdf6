/*
 * Drives the inventory and the shop on a fresh player through pad presses and button clicks. Each
 * test checks what Show() renders and also what the game server and UserData hold. OpenInventory
 * resets the server's player, sets its red rubies and opens the inventory from the main menu, and
 * OpenShop continues from there into the shop. Every test ends with Close, so the next one starts
 * with no dialog open. ServerCounts reads per-id counts for before-and-after checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CrusadersGame.Defs;
using CrusadersGame.Dialogs.Inventory;
using CrusadersGame.User;
using Server;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using Xunit;

namespace Game.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// The familiar's price in red rubies. The buy test gives 20 more than this so that exactly
        /// 20 remain.
        /// </summary>
        private const int FamiliarCost = 50;

        /// <summary>A new player's start with the rubies given, and its inventory opened from the main menu.</summary>
        private static Play OpenInventory(int redRubies)
        {
            // A new player comes first so that no item or count from an earlier test carries over;
            // the rubies are then set on that player.
            GameServer.NewPlayer();
            GameServer.Instance.SetRedRubies(redRubies);
            var play = new Play();
            play.Press(GamepadButton.Start);
            Click(play, "Inventory");
            return play;
        }

        /// <summary>The shop, through the inventory's gems.</summary>
        private static Play OpenShop(int redRubies)
        {
            var play = OpenInventory(redRubies);
            // When the inventory opens on another item, one step left reaches the gem item; the
            // two presses of A then lead into the shop.
            if (Selected().CurrData.Type != InventoryItemData.ItemType.Gem)
            {
                play.Left(1, 0);
            }
            play.Press(GamepadButton.A);
            play.Press(GamepadButton.A);
            return play;
        }

        private static InventoryItem Selected()
        {
            // The cast throws unless the pad is on an inventory item, so call this only while the
            // inventory has the focus.
            return (InventoryItem)GamepadManager.Instance.SelectedElement;
        }

        /// <summary>B closes the dialog on top; none is left open for the next start.</summary>
        private static void Close(Play play)
        {
            play.Press(GamepadButton.B);
            Assert.DoesNotContain("Dialog: ", play.Show());
        }

        private static void Click(Play play, string label)
        {
            // Runs the click of the button found by its label on the screen, with no pad steps.
            DisplayTree.FindButton(play.Game.Screen, label).OnClick();
        }

        /// <summary>The player's counts at the game server (hero cards, familiars) by id.</summary>
        private static Dictionary<string, object> ServerCounts(string key)
        {
            // The "details" entry of get_user_details maps each key to a map of id to boxed int; a
            // missing key throws at the indexer.
            var details = (Dictionary<string, object>)GameServer.Instance.Call("get_user_details", null)["details"];
            return (Dictionary<string, object>)details[key];
        }

        [Fact]
        public void TheBumpersTurnThePagesWithinTheirBounds()
        {
            var play = OpenInventory(1);
            // A new player's inventory has two pages. LeftBump on the first page and RightBump on
            // the last leave the page as it is.
            Assert.Contains("\"Page 1/2\"", play.Show());
            Assert.Contains("<#707>", play.Show());

            play.Press(GamepadButton.LeftBump);
            Assert.Contains("\"Page 1/2\"", play.Show());
            play.Press(GamepadButton.RightBump);
            Assert.Contains("\"Page 2/2\"", play.Show());
            Assert.Contains("<#712>", play.Show());
            play.Press(GamepadButton.RightBump);
            Assert.Contains("\"Page 2/2\"", play.Show());
            play.Press(GamepadButton.LeftBump);
            Assert.Contains("\"Page 1/2\"", play.Show());
            Close(play);
        }

        [Fact]
        public void ABuffUsedLowersItsCountOnEveryPageAndPutsItsEffectInForce()
        {
            var play = OpenInventory(1);
            play.Press(GamepadButton.RightBump);
            // On page 2, one step left selects the power potion.
            play.Left(1, 0);
            BuffDef power = Selected().CurrData.buffDef;
            Assert.Equal("Potion of Power", power.Name);
            Assert.Contains("Doubles every hero's DPS", play.Show());
            int owned = power.InventoryAmount;
            double dps = play.Campaign.BaseDPS;

            // The first A opens the amount picker at "1 of" all owned and hides the description;
            // the second A uses that one.
            play.Press(GamepadButton.A);
            Assert.DoesNotContain("Doubles every hero's DPS", play.Show());
            Assert.Contains("\"1 of " + owned + "\"", play.Show());
            play.Press(GamepadButton.A);

            Assert.Equal(owned - 1, power.InventoryAmount);
            // The potion doubles base DPS; the doubled value is compared to six decimal places.
            Assert.Equal(2 * dps, play.Campaign.BaseDPS, 6);
            // Turning away and back rebuilds page 2, so the count shown beside the potion must
            // already be the lowered one.
            play.Press(GamepadButton.LeftBump);
            play.Press(GamepadButton.RightBump);
            Assert.Equal("x" + (owned - 1), Regex.Match(play.Show(), "<#712>\\s+\"(x\\d+)\"").Groups[1].Value);
            Close(play);
        }

        /// <summary>Opens every chest the player has at once, so no other test needs one left.</summary>
        [Fact]
        public void OpenedChestsShowTheirHeroCardsThatAreThePlayersAndTheLastLeavesTheInventory()
        {
            var play = OpenInventory(0);
            InventoryItemData chest = Selected().CurrData;
            Assert.Equal(InventoryItemData.ItemType.Chest, chest.Type);
            // The cards are summed over all heroes, so the check holds whichever hero each chest
            // gives.
            int cards = ServerCounts("hero_cards").Values.Sum(count => (int)count);

            play.Press(GamepadButton.A);
            // The picker starts at 1, so Amount - 1 steps right select every chest; with 3 chests
            // that is two presses.
            for (int i = 1; i < chest.Amount; i++)
            {
                play.Press(GamepadButton.DPadRight);
            }
            play.Press(GamepadButton.A);

            string shown = play.Show();
            Assert.Contains("Dialog: OpenChestDialog", shown);
            // There is one hero-card line per chest, and the server's total rises by that same
            // number.
            Assert.Equal(chest.Amount, Regex.Matches(shown, "\"Hero card: (Brenna Stormshield|Corwin the Wanderer)\"").Count);
            Assert.Equal(cards + chest.Amount, ServerCounts("hero_cards").Values.Sum(count => (int)count));

            // The inventory is opened afresh after B so that its items are rebuilt from the new
            // counts.
            play.Press(GamepadButton.B);
            play.Press(GamepadButton.Start);
            Click(play, "Inventory");
            Assert.DoesNotContain("<#601>", play.Show());
            Assert.False(UserData.Instance.ChestHandler.NonPackChestCounts.ContainsKey(chest.chestDef.ID));
            Close(play);
        }

        [Fact]
        public void AnEmptiedInventoryClosesWithBAndItsBumpersDoNothing()
        {
            var play = OpenInventory(0);
            // IsSet turns false once the selected slot holds no item, which ends the loop when
            // everything has been used.
            while (Selected().IsSet)
            {
                // A picks the item, DPadRight raises the amount to all of it, A uses (or opens) them.
                int amount = Selected().CurrData.Amount;
                play.Press(GamepadButton.A);
                for (int i = 1; i < amount; i++)
                {
                    play.Press(GamepadButton.DPadRight);
                }
                play.Press(GamepadButton.A);
                // Opening chests leads to their dialog instead of back to the inventory, so that
                // dialog is closed and the inventory reopened before the next item.
                if (play.Show().Contains("Dialog: OpenChestDialog"))
                {
                    play.Press(GamepadButton.B);
                    play.Press(GamepadButton.Start);
                    Click(play, "Inventory");
                }
            }

            // With every item gone only one page is left, and neither bumper moves off it.
            play.Press(GamepadButton.RightBump);
            play.Press(GamepadButton.LeftBump);
            Assert.Contains("\"Page 1/1\"", play.Show());
            Close(play);
        }

        [Fact]
        public void BuyTakesTheRubiesAndGivesTheFamiliar()
        {
            // With 70 rubies, buying the familiar for 50 leaves 20, which both the shown text and
            // UserData must report.
            var play = OpenShop(FamiliarCost + 20);
            Click(play, "Purchase Gems");
            Assert.Contains("\"Store: unpaid\"", play.Show());
            Dictionary<string, object> familiars = ServerCounts("familiars");
            // A player may own none of familiar "1" yet, so a missing key counts as 0.
            int owned = familiars.ContainsKey("1") ? (int)familiars["1"] : 0;

            Click(play, "Clicking Imp");
            Assert.Contains("Dialog: ConfirmPurchaseFamiliar", play.Show());
            Click(play, "Buy");

            Assert.DoesNotContain("ConfirmPurchaseFamiliar", play.Show());
            Assert.Contains("\"Red rubies: 20\"", play.Show());
            Assert.Equal(20, UserData.Instance.RedRubies);
            Assert.Equal(owned + 1, (int)ServerCounts("familiars")["1"]);
            Close(play);
        }

        [Fact]
        public void ANewPlayerFindsBuyDisabledInTheMainMenusShopByPad()
        {
            GameServer.NewPlayer();
            var play = new Play();
            play.Press(GamepadButton.Start);
            // From the main menu, two steps up, A, one step up and A reach the familiar's Buy by
            // pad alone.
            play.Left(0, -1);
            play.Left(0, -1);
            play.Press(GamepadButton.A);
            play.Left(0, -1);
            play.Press(GamepadButton.A);
            // A new player has 0 rubies, under the cost of 50, so Buy is disabled and the cost is
            // shown red.
            Assert.Contains("> [Buy] (disabled)", play.Show());
            Assert.Contains("\"Cost 50\" (red)", play.Show());

            // A still opens the confirmation; one step right and A leave it with no purchase, and
            // the rubies stay at 0.
            play.Press(GamepadButton.A);
            Assert.Contains("Dialog: ConfirmPurchaseFamiliar", play.Show());
            play.Left(1, 0);
            play.Press(GamepadButton.A);
            Assert.DoesNotContain("ConfirmPurchaseFamiliar", play.Show());
            Assert.Contains("\"Red rubies: 0\"", play.Show());
            Close(play);
        }
    }
}
