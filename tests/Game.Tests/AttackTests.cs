/*
 * Checks hero attacks on goblins and the DPS messages that level changes bring up. Every test
 * drives a fresh Play through ticks and pad presses, then reads its Show text or a monster's
 * Health. Goblin spawns a level-1 monster from the current area at a chosen x and ends its
 * transition. Attack builds an attack from a parsed-data dictionary, usually starting from Melee,
 * runs it on the first formation slot's figure, and ticks until the attack's callback reports that
 * it finished. The expected health values start from a goblin's 10 and subtract each hit.
 */
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using UnityGameEngine.GamePad;
using Xunit;

namespace Game.Tests
{
    public class AttackTests
    {
        /// <summary>A goblin spawned as the area's generator does, already in the play area.</summary>
        private static Monster Goblin(Play play, int x = 1500)
        {
            // Only x varies between callers. The y of 400 and the other arguments stay fixed, so
            // goblins stand in a row that the whirl tests order by x.
            Monster goblin = play.Campaign.GameController.Area.ActivateMonster(play.Campaign.CurrentArea.CreateMonsterDef(1, null), null, x, 400, false);
            goblin.DoneTransitioning();
            return goblin;
        }

        /// <summary>
        /// Sir Aldous's figure runs an attack of the given data, as it runs his own, until it ends;
        /// his own attack waits for it (a figure runs one attack at a time).
        /// </summary>
        private static void Attack(Play play, Dictionary<string, object> attack)
        {
            var figure = play.Campaign.GameController.Formation.Slots.First().HeroGraphic;
            bool done = false;
            // The Start callback sets done only when its first argument reports the attack
            // finished.
            HeroAttackInstance.GetNewAttack(play.Campaign.GameController, figure, play.Hero(1), new AttackDef(attack), true).Start((finished, instance) => done = finished);
            // Sixty frames at 1/30 s each give the attack at most two seconds of play.
            for (int frame = 0; frame < 60 && !done; frame++)
            {
                play.Tick(1f / 30);
            }
            // A stuck attack fails the test here rather than leaving the health asserts to run on
            // a half-done attack.
            Assert.True(done);
        }

        /// <summary>
        /// Numbers are boxed as long, as SafeRead's readers accept. With no animation given, the
        /// "animation" entry holds null.
        /// </summary>
        private static Dictionary<string, object> Melee(string animation = null)
        {
            return new Dictionary<string, object>
            {
                { "id", 900L }, { "cooldown_time", 2L },
                { "animation_info", new Dictionary<string, object> { { "type", "MELEE" }, { "animation", animation } } },
            };
        }

        [Fact]
        public void TheSeatedHeroAttacksTheFrontMonsterOnItsCooldown()
        {
            var play = new Play();
            Monster goblin = Goblin(play);

            // After one second a single hit of 2 has landed. Two more seconds bring exactly one
            // more hit, so 10 - 2 - 2 = 6, one hit per cooldown.
            play.Tick(1);
            Assert.Equal(10 - 2, goblin.Health);
            play.Tick(2);
            Assert.Equal(10 - 2 * 2, goblin.Health);
            // Show lists a text of the hit's amount, "2".
            Assert.Contains("\"2\" (", play.Show());
        }

        [Fact]
        public void LevellingAHeroShowsTheDPSMessage()
        {
            var play = new Play();
            play.Press(GamepadButton.X);
            // The message is checked 0.6 s after the press, and after 7 more seconds it has gone.
            play.Tick(0.6f);
            Assert.Contains("\"DPS Increased by 1 (100%)\"", play.Show());
            play.Tick(7);
            Assert.DoesNotContain("DPS Increased", play.Show());

            // Benching the only hero: the amounts show without their sign; from 0, nothing rose is 0 percent.
            play.Press(GamepadButton.A);
            // The bench removes all 2 DPS, 100% of it.
            play.Press(GamepadButton.Y);
            play.Tick(0.6f);
            Assert.Contains("\"DPS Decreased by 2 (100%)\"", play.Show());
            play.Tick(7);
            play.Left(1, 0);
            play.Press(GamepadButton.X);
            play.Tick(0.6f);
            Assert.Contains("\"DPS Increased by 0 (0%)\"", play.Show());
        }

        [Fact]
        public void ALevelUpDuringAGoblinsBlowShowsThePlayersChangeAlone()
        {
            var play = new Play();
            // At x 900 the goblin is near enough to land its blow within 1.5 s, and the blow
            // halves the DPS to 0.5.
            Goblin(play, 900);
            play.Tick(1.5f);
            Assert.Equal(0.5, play.Campaign.BaseDPS, 6);

            play.Press(GamepadButton.DPadUp);
            play.Press(GamepadButton.X);
            play.Tick(0.6f);
            // The rise of 5 is measured against the halved 0.5, so 5 / 0.5 = 1000%. The goblin's
            // halving itself is not reported as a change.
            Assert.Contains("\"DPS Increased by 5 (1000%)\"", play.Show());
        }

        [Fact]
        public void BuyingClickLevelsShowsTheSpellDamageMessage()
        {
            var play = new Play();
            play.Left(0, 1);
            play.Press(GamepadButton.X);
            play.Tick(0.6f);
            Assert.Contains("\"Spell Damage Increased by 1 (100%)\"", play.Show());
        }

        [Fact]
        public void AChainedAttackHitsAgainOnTheSameTarget()
        {
            var play = new Play();
            Monster goblin = Goblin(play);
            var attack = Melee();
            // CHAINSOURCE makes the chained attack hit the same target as the attack that chained
            // it. Unlike Melee, it has no animation entry.
            attack["chained_attack"] = new Dictionary<string, object>
            {
                { "id", 901L }, { "target", "CHAINSOURCE" }, { "cooldown_time", 1L },
                { "animation_info", new Dictionary<string, object> { { "type", "MELEE" } } },
            };

            Attack(play, attack);
            // The expected 7 is the goblin's 10 less the first hit's 2 and the chained hit's 1.
            Assert.Equal(10 - 2 - 1, goblin.Health, 6);
        }

        [Fact]
        public void ASureStunStunsTheMonsterHit()
        {
            var play = new Play();
            Monster goblin = Goblin(play);
            var attack = Melee();
            ((Dictionary<string, object>)attack["animation_info"])["stun_on_hit"] = 3L;
            ((Dictionary<string, object>)attack["animation_info"])["stun_chance"] = 100L;

            Attack(play, attack);
            Assert.True(goblin.Stunned);
        }

        [Fact]
        public void AWhirlHitsAsManyTargetsAsItHas()
        {
            var play = new Play();
            var goblins = new[] { Goblin(play, 1300), Goblin(play, 1450), Goblin(play, 1600) };
            var attack = Melee("whirl");
            // With two targets, only the goblins at 1300 and 1450 lose 2. The one at 1600 keeps
            // its 10.
            attack["num_targets"] = 2L;

            Attack(play, attack);
            Assert.Equal(new double[] { 8, 8, 10 }, goblins.Select(goblin => goblin.Health));
        }

        [Fact]
        public void DamageOverTimeKeepsHurtingAfterTheHit()
        {
            var play = new Play();
            Goblin(play, 1300);
            Monster goblin = Goblin(play, 1600);
            var attack = Melee("whirl");
            // The DoT deals half the attack damage, ticking every 0.5 s over 2 s.
            attack["num_targets"] = 2L;
            ((Dictionary<string, object>)attack["animation_info"])["dot"] = new Dictionary<string, object> { { "time", 2L }, { "tick_time", 0.5 }, { "percent_of_attack_damage", 0.5 } };

            // Half the hit at once, the other half over the DoT's two seconds (the nearer goblin takes Sir Aldous's own attacks).
            Attack(play, attack);
            // Only the goblin at 1600 is checked, because the one at 1300 also takes Sir Aldous's
            // own attacks. This one lost 1 at the hit.
            Assert.Equal(10 - 1, goblin.Health, 6);
            // After 2.1 s all four ticks have passed and dealt the other 1, leaving 8.
            play.Tick(2.1f);
            Assert.Equal(10 - 2, goblin.Health, 6);

            // A frame as long as the whole DoT deals all of it.
            Attack(play, attack);
            // A single call to Game.Frame covers the DoT's whole time in one step.
            play.Game.Frame(2.1f);
            // The second attack takes 1 at the hit and 1 over the frame, so 8 - 2 = 6.
            Assert.Equal(10 - 4, goblin.Health, 6);
        }
    }
}
