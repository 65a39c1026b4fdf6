/*
 * Checks the main screen's pad controls. The stick and A switch among Cards, Attack and Formation
 * modes, and X buys levels, recruits and click damage. The D-pad steps the level amount, A and Y
 * seat and bench heroes and collect the goobers, and the right stick changes areas. Each test
 * starts its own Play with 100 gold. KillTheQuest finishes the area's quest by spawning and
 * killing monsters, and HoldRightStick tilts the right stick, ticks, then releases it.
 */
using CrusadersGame.GamePad;
using CrusadersGame.GameScreen;
using UnityGameEngine.GamePad;
using Xunit;

namespace Game.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void StickAndAChangeTheScreensMode()
        {
            var play = new Play();
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Cards, play.Game.Screen.ActiveMode);

            // A half tilt does not change the mode; a full tilt up switches to Attack mode and
            // selects the distraction.
            play.Left(0, 0.5f);
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Cards, play.Game.Screen.ActiveMode);
            play.Left(0, 1);
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Attack, play.Game.Screen.ActiveMode);
            Assert.IsType<GamepadDistraction>(GamepadManager.Instance.SelectedElement);

            play.Left(0, -1);
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Cards, play.Game.Screen.ActiveMode);

            // A on the selected card enters Formation mode with slot 0, the seated hero's,
            // selected.
            play.Press(GamepadButton.A);
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Formation, play.Game.Screen.ActiveMode);
            Assert.Contains("> Slot 0: Sir Aldous", play.Show());
        }

        [Fact]
        public void StickBrowsesTheCardsAndTheirLookFollowsSeatAndGold()
        {
            // Seated: Sir Aldous's card and his panel (its box and its glow) are green; a benched hero's are not.
            var play = new Play();
            // At the starting 100 gold there are three greens (the seated hero's card, his panel's
            // box and its glow) and two level-up icons.
            Assert.Contains("  <ContainerBox1> (green)", play.Show());
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(play.Show(), "<ConsoleLevelUpIcon>").Count);
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(play.Show(), "\\(green\\)").Count);

            play.Left(1, 0);
            Assert.Contains("\"Brenna Stormshield\"", play.Show());
            // The second hero is not recruited, so her button offers recruiting for 40 and only
            // one green remains.
            Assert.Contains("\"(X) Recruit for [DPSBar_Coin] {40}\"", play.Show());
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.Show(), "\\(green\\)"));
            // The bottom bar's card panel follows the selection to hero 2.
            Assert.Same(play.Hero(2), play.Game.Screen.UIController.BottomBar.CardPanel.Hero);

            play.Left(-1, 0);
            play.Left(-1, 0);
            Assert.Contains("\"Sir Aldous\"", play.Show());

            // Gold changed: the can-level icon shows on the cards whose price the gold covers (5 and 40, not 320).
            play.Press(GamepadButton.X);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(play.Show(), "<ConsoleLevelUpIcon>").Count);
        }

        [Fact]
        public void XLevelsTheSelectedHeroAndRecruitsABenchedOne()
        {
            var play = new Play();

            // X on the seated hero buys one level. It costs 5 × 1.07 = 5.35, which leaves 94.65,
            // shown as 94.
            play.Press(GamepadButton.X);
            Assert.Equal(2, play.Hero(1).Level);
            Assert.Equal(100 - 5 * 1.07, play.Campaign.Gold, 6);
            Assert.Contains("\"Lvl 2\"", play.Show());
            Assert.Contains("\"Gold: 94\"", play.Show());

            play.Left(1, 0);
            // On a benched hero, X recruits: 40 gold brings her to level 1, but she stays on the
            // bench.
            play.Press(GamepadButton.X);
            Assert.Equal(1, play.Hero(2).Level);
            Assert.Equal(100 - 5 * 1.07 - 40, play.Campaign.Gold, 6);
            Assert.True(play.Hero(2).Benched);
        }

        [Fact]
        public void XIsRefusedWhenTheGoldFallsShort()
        {
            var play = new Play();
            play.Left(1, 0);
            play.Left(1, 0);

            // The third hero's 320 is over the 100 gold, so the button is greyed and X changes
            // neither her level nor the gold.
            Assert.Contains("\"(X) Recruit for [DPSBar_Coin] {320}\" (greyed)", play.Show());
            play.Press(GamepadButton.X);
            Assert.Equal(0, play.Hero(3).Level);
            Assert.Equal(100, play.Campaign.Gold);
        }

        [Fact]
        public void DPadStepsTheLevelAmountAndEveryPriceFollows()
        {
            var play = new Play();

            // One step up sets the amount to 10, and both prices then cover ten levels: 73 to
            // level, 79 to buy.
            play.Press(GamepadButton.DPadUp);
            Assert.Equal(10, play.Game.Screen.UIController.BottomBar.LevelUpAmount);
            Assert.Contains("\"(X) Level +10 for [DPSBar_Coin] {73}\"", play.Show());
            Assert.Contains("\"(X) Buy +10 for [DPSBar_Coin] {79}\"", play.Show());

            // Two steps down bring the amount back to 1.
            play.Press(GamepadButton.DPadDown);
            play.Press(GamepadButton.DPadDown);
            Assert.Equal(1, play.Game.Screen.UIController.BottomBar.LevelUpAmount);
        }

        [Fact]
        public void LevelToUpgradeLevelsUpToTheUpgradeThenXTakesIt()
        {
            var play = new Play();
            // Four steps up reach the level-to-upgrade setting, which prices only the 9 levels
            // from 1 to the upgrade at 10, for 64 gold.
            for (int i = 0; i < 4; i++)
            {
                play.Press(GamepadButton.DPadUp);
            }
            Assert.Equal(BottomBarLevelToUpgrade, play.Game.Screen.UIController.BottomBar.LevelUpAmount);
            Assert.Contains("\"(X) Level to Upg (+9)  for [DPSBar_Coin] {64}\"", play.Show());

            // After reaching level 10, the button turns to choosing the specialization.
            play.Press(GamepadButton.X);
            Assert.Equal(10, play.Hero(1).Level);
            Assert.Contains("\"(X) Choose Specilization\"", play.Show());

            // The second X takes the upgrade without adding a level, and the next upgrade is then
            // at level 25.
            play.Press(GamepadButton.X);
            Assert.Equal(25, play.Hero(1).GetNextUpgrades()[0].RequiredLevel);
            Assert.Equal(10, play.Hero(1).Level);
        }

        /// <summary>
        /// Taken from the bar itself, so the test follows whatever value it uses.
        /// </summary>
        private const int BottomBarLevelToUpgrade = CrusadersGame.GameScreen.UIComponents.BottomBar.BottomBar.LEVEL_TO_UPGRADE;

        [Fact]
        public void XInAttackModeBuysClickLevels()
        {
            var play = new Play();
            // In Attack mode, X raises click damage from 1 to 2 for 5 gold, and the next level is
            // again priced at 5.
            play.Left(0, 1);

            play.Press(GamepadButton.X);
            Assert.Equal(2, play.Campaign.ClickDamage);
            Assert.Equal(95, play.Campaign.Gold);
            Assert.Contains("\"(X) Buy +1 for [DPSBar_Coin] {5}\"", play.Show());
            Assert.Contains("\"2\"", play.Show());
        }

        [Fact]
        public void AOnASeatedHeroDragsItToAnotherSlotAndYBenchesIt()
        {
            var play = new Play();

            // A picks up the seated hero, one step up reaches slot 2, and A drops him there and
            // returns to Cards mode.
            play.Press(GamepadButton.A);
            play.Left(0, 1);
            play.Press(GamepadButton.A);
            Assert.Equal(2, play.Hero(1).Slot.SlotID);
            Assert.Contains("Slot 2: Sir Aldous", play.Show());
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Cards, play.Game.Screen.ActiveMode);

            // A then Y takes him off the formation and leaves no drag in progress.
            play.Press(GamepadButton.A);
            play.Press(GamepadButton.Y);
            Assert.True(play.Hero(1).Benched);
            Assert.Null(play.Game.Screen.CurrentDragSlot);
        }

        [Fact]
        public void ABenchedHeroWithALevelIsLiftedPutBackOrPlaced()
        {
            var play = new Play();
            play.Left(1, 0);
            // X first recruits the second hero, giving her a level.
            play.Press(GamepadButton.X);
            IGamepadElement brennasCard = GamepadManager.Instance.SelectedElement;

            // B after A puts her back and returns the selection to her card.
            play.Press(GamepadButton.A);
            play.Press(GamepadButton.B);
            Assert.Same(brennasCard, GamepadManager.Instance.SelectedElement);
            Assert.True(play.Hero(2).Benched);

            // Y drops her off the formation: every seat stays as it was.
            play.Press(GamepadButton.A);
            play.Left(0, 1);
            play.Press(GamepadButton.Y);
            Assert.True(play.Hero(2).Benched);
            Assert.Contains("Slot 0: Sir Aldous", play.Show());

            // Lifted again, she is carried up into Formation mode; one step down and A seat her in
            // slot 1, and the first hero keeps slot 0.
            play.Press(GamepadButton.A);
            play.Left(0, 1);
            Assert.Equal(ConsoleCrusadersGameScreen.ScreenMode.Formation, play.Game.Screen.ActiveMode);
            Assert.IsType<GamepadFormationSlot>(GamepadManager.Instance.SelectedElement);
            play.Left(0, -1);
            play.Press(GamepadButton.A);
            Assert.Equal(1, play.Hero(2).Slot.SlotID);
            Assert.Equal(0, play.Hero(1).Slot.SlotID);
        }

        [Fact]
        public void YActivatesTheGoobers()
        {
            var play = new Play();
            Assert.Contains("<Goober_Gold>", play.Show());

            // Y collects the gold goober, adding 25 (100 to 125), and the goober leaves the
            // screen.
            play.Press(GamepadButton.Y);
            Assert.Equal(125, play.Campaign.Gold);
            Assert.DoesNotContain("<Goober_Gold>", play.Show());
        }

        [Fact]
        public void HoldingAOnADistractionClicksIt()
        {
            var play = new Play();
            play.Left(0, 1);

            // A single press does nothing; holding A clicks the distraction for 50 gold, and 0.1 s
            // later it is gone from the screen and from the pad's elements.
            play.Press(GamepadButton.A);
            Assert.Equal(100, play.Campaign.Gold);
            play.Hold(GamepadButton.A);
            Assert.Equal(150, play.Campaign.Gold);
            play.Tick(0.1f);
            Assert.DoesNotContain("<Distraction_Chest>", play.Show());
            Assert.DoesNotContain("GamepadDistraction", play.Show());
        }

        [Fact]
        public void TheAreaChangesOnlyWhereItsConditionsHold()
        {
            var play = new Play();

            // Holding 1.5 s each way changes nothing while the quest still has 10 kills to go.
            GamepadManager.Instance.MoveStick(GamepadAxis.RightStick, new UnityEngine.Vector2(1, 0));
            play.Tick(1.5f);
            GamepadManager.Instance.MoveStick(GamepadAxis.RightStick, new UnityEngine.Vector2(-1, 0));
            play.Tick(1.5f);
            GamepadManager.Instance.ReleaseStick(GamepadAxis.RightStick);

            Area area = UserDataArea();
            Assert.Equal(1, area.AreaLevel.Level);
            Assert.Equal(10, area.AreaLevel.QuestRemaining);
        }

        [Fact]
        public void HoldingTheRightStickChangesTheAreaOnceItsQuestIsDone()
        {
            var play = new Play();
            // The finished quest opens area 2, and holding right for 1.2 s moves there and starts
            // a transition.
            KillTheQuest(play);
            Assert.Equal(2, play.Campaign.HighestAvailableAreaLevel);

            HoldRightStick(play, 1, 1.2f);
            Assert.Equal(2, UserDataArea().AreaLevel.Level);
            Assert.True(play.Campaign.GameController.Transistioning);

            // Going forward turned auto-progress on: the next quest done moves on by itself.
            play.Tick(1.5f);
            KillTheQuest(play);
            Assert.Equal(3, UserDataArea().AreaLevel.Level);

            // Once the transition is over, 4 s of holding left goes back from 3 to 2.
            play.Tick(1.5f);
            HoldRightStick(play, -1, 4);
            Assert.Equal(2, UserDataArea().AreaLevel.Level);
        }

        private static void KillTheQuest(Play play)
        {
            Area area = UserDataArea();
            // The loop also ends when the area object changes, as when auto-progress moves on, so
            // it stops short of the next area's quest.
            while (UserDataArea() == area && area.AreaLevel.QuestRemaining > 0)
            {
                // The monster is placed at 1500, 400 and done with its entrance at once. Its full
                // health in damage kills it, and half a second lets the kill count.
                Monster goblin = UserDataArea().ActivateMonster(play.Campaign.CurrentArea.CreateMonsterDef(1, null), null, 1500, 400, false);
                goblin.DoneTransitioning();
                goblin.MonsterTarget.Damage(goblin.Health, 1, null);
                play.Tick(0.5f);
            }
        }

        private static void HoldRightStick(Play play, float x, float seconds)
        {
            // The stick is released afterwards so that no tilt carries into the next step.
            GamepadManager.Instance.MoveStick(GamepadAxis.RightStick, new UnityEngine.Vector2(x, 0));
            play.Tick(seconds);
            GamepadManager.Instance.ReleaseStick(GamepadAxis.RightStick);
        }

        private static Area UserDataArea()
        {
            // Read afresh on each call, so callers see a change of area.
            return CrusadersGame.User.UserData.Instance.ActiveCampaignData.GameController.Area;
        }
    }
}
