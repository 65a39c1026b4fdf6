/*
 * Checks monsters in play: how they spawn and walk, attack the party, and die for gold and quest
 * progress. It also covers health bars, damage effects, hits-based and click-proof monsters,
 * spawning on death and rising again. Spawn benches the hero and puts a monster of a given id
 * straight into the area, so only the test's own damage reaches it. Separators and
 * MouseEnterHandlers read private fields by reflection for state that Show() does not list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GamePad;
using CrusadersGame.GameScreen;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using Xunit;

namespace Game.Tests
{
    public class MonsterTests
    {
        private static Area Area(Play play)
        {
            return play.Campaign.GameController.Area;
        }

        /// <summary>
        /// A monster of the data spawned by the area as its generator does, already in the play
        /// area; the hero is benched first (A, Y), so that no attack but the test's own hits it.
        /// </summary>
        private static Monster Spawn(Play play, int monsterID, Dictionary<string, object> properties = null)
        {
            // Benching happens only while the hero is seated, so a second Spawn on the same Play
            // presses nothing.
            if (!play.Hero(1).Benched)
            {
                play.Press(GamepadButton.A);
                play.Press(GamepadButton.Y);
            }
            // The monster is placed at 1500, 400, and DoneTransitioning ends its entrance so it is
            // in play at once.
            Monster monster = Area(play).ActivateMonster(play.Campaign.CurrentArea.CreateMonsterDef(monsterID, properties), null, 1500, 400, false);
            monster.DoneTransitioning();
            return monster;
        }

        /// <summary>The separators on a monster's health bar (plain graphics, which Show() does not list).</summary>
        private static int Separators(Monster monster)
        {
            // Only lines whose parent's parent is this bar count, so lines that are detached or
            // hang under another bar are left out.
            var bar = (Drawable)typeof(Monster).GetField("healthBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monster);
            var lines = (List<Drawable>)typeof(MonsterHealthBar).GetField("chunkLines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar);
            return lines.Count(line => line.HasParent && line.Parent.Parent == bar);
        }

        /// <summary>The handlers on a monster's figure for the pointer's entering it.</summary>
        private static int MouseEnterHandlers(Monster monster)
        {
            // The length of the event's invocation list counts its handlers, so a handler added
            // twice shows up as a higher count.
            var handlers = (System.Delegate)typeof(DrawableEvents).GetField("MouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monster.MonsterGraphic.Events);
            return handlers.GetInvocationList().Length;
        }

        [Fact]
        public void TheAreaSpawnsMonstersThatWalkTowardTheParty()
        {
            var play = new Play();
            // After 0.1 s exactly one monster has spawned, labeled with its name and level 1.
            play.Tick(0.1f);
            Monster first = Area(play).ActiveMonsters.Single();
            float spawnX = first.X;
            Assert.Contains(first.MonsterDef.Name + " Lvl 1", play.Show());

            // Within 3 s it has walked more than 300 px left, and a second monster has spawned.
            play.Tick(3);
            Assert.True(first.X < spawnX - 300);
            Assert.Equal(2, Area(play).ActiveMonsters.Count());
        }

        [Fact]
        public void AMonsterReachingThePartyHurtsTheFrontHero()
        {
            var play = new Play();
            // Placed at 900 with the hero still seated, it reaches the front slot within 2 s and
            // attacks, and the hero's health drops below 100/100.
            Monster goblin = Area(play).ActivateMonster(play.Campaign.CurrentArea.CreateMonsterDef(1, null), null, 900, 360, false);
            goblin.DoneTransitioning();

            play.Tick(2);
            Assert.Contains(play.Campaign.GameController.Formation.Slots.First(), goblin.CurrentAttackTargets);
            Assert.DoesNotContain("Slot 0: Sir Aldous 100/100", play.Show());
        }

        [Fact]
        public void AMonsterGivenItsHealthInDamageDiesGivesGoldAndCountsForTheQuest()
        {
            var play = new Play();
            Monster goblin = Spawn(play, 1);

            // Damage reports the kill at once. 0.4 s later the monster is dead, 3 gold have been
            // paid (100 to 103) and the quest is down from 10 to 9; 1 s more removes it.
            Target.DamageResult result = goblin.MonsterTarget.Damage(goblin.Health, 1, null);
            Assert.True(result.Killed);
            play.Tick(0.4f);
            Assert.False(goblin.IsAlive);
            Assert.Equal(103, play.Campaign.Gold);
            Assert.Equal(9, Area(play).AreaLevel.QuestRemaining);
            play.Tick(1);
            Assert.DoesNotContain(goblin, Area(play).ActiveMonsters);
        }

        [Fact]
        public void TheHealthBarFollowsTheHealth()
        {
            var play = new Play();
            Monster goblin = Spawn(play, 1);
            // No bar is shown at full health.
            Assert.DoesNotContain("[bar", play.Show());

            goblin.MonsterTarget.Damage(5, 1, null);
            play.Tick(1);
            // After 5 of 10 damage the bar has width w; 2.5 more must leave w/2 within a pixel,
            // for example 60 then 29 to 31.
            string half = Regex.Match(play.Show(), @"\[bar (\d+)px\]").Groups[1].Value;
            goblin.MonsterTarget.Damage(2.5, 1, null);
            play.Tick(1);
            string quarter = Regex.Match(play.Show(), @"\[bar (\d+)px\]").Groups[1].Value;
            Assert.InRange(int.Parse(quarter), int.Parse(half) / 2 - 1, int.Parse(half) / 2 + 1);
        }

        [Fact]
        public void InAttackModeAClicksTheSelectedMonster()
        {
            var play = new Play();
            Monster goblin = Spawn(play, 1);
            play.Left(0, 1);
            // Entering Attack mode selects the goblin at 10/10, and A clicks it for 1.
            Assert.Contains("> Goblin 10/10", play.Show());

            // The stick moves between the monster and the chest above it.
            play.Left(0, 1);
            Assert.Contains("> GamepadDistraction", play.Show());
            play.Left(0, -1);
            Assert.Contains("> Goblin 10/10", play.Show());

            play.Press(GamepadButton.A);
            Assert.Equal(9, goblin.Health);
            Assert.Contains("> Goblin 9/10", play.Show());
        }

        [Fact]
        public void EffectsChangeTheDamageAMonsterTakes()
        {
            var play = new Play();
            Monster goblin = Spawn(play, 1);
            // A damage-taken modifier of 50 makes 4 damage take 6 of the 10 health, leaving 4.
            var effect = new Effect(play.Campaign.GameController, new SimpleEffectSource("test"), EffectDef.GetEffectDefFromString("monster_take_damage_mod,50", null), play.Campaign);
            effect.CheckRequirementsAndApply();

            goblin.MonsterTarget.Damage(4, 1, null);
            Assert.Equal(4, goblin.Health);

            // An effect's graphic, at its own scale, is on the monster while the effect is.
            var graphic = new Dictionary<string, object> { { "active_graphic_id", 4242L }, { "active_graphic_scale", 2.0 } };
            // This effect's data carries graphic 4242 at scale 2. FindOverlay looks the overlay up
            // by that def and scale, and UnApply detaches it.
            var marked = new Effect(play.Campaign.GameController, new SimpleEffectSource("test"), EffectDef.GetEffectDefFromString("monster_take_damage_mod,0", graphic), play.Campaign);
            marked.CheckRequirementsAndApply();
            Drawable overlay = goblin.FindOverlay(GraphicFactory.Instance.GetGraphicDefByID(4242), false, 2, false).Overlay;
            Assert.True(overlay.HasParent);
            marked.UnApply();
            Assert.False(overlay.HasParent);
        }

        [Fact]
        public void AHitsBasedMonsterCountsHitsAndAnArmoredOneShrugsOffClicks()
        {
            var play = new Play();
            Monster beetle = Spawn(play, 3);
            // Monster 3 is hits-based with 6 hits, so 1000 damage counts as one hit and leaves 5.
            Assert.Equal(6, beetle.MonsterDef.MaxHealth);
            beetle.MonsterTarget.Damage(1000, 1, null);
            Assert.Equal(5, beetle.Health);

            // The light bar (the first) follows the hit down a chunk: its drop a frame eases off, with no jump at the chunk's edge.
            var widths = new List<int>();
            // Over ten frames at 30 fps, the first bar's width is recorded each frame.
            for (int frame = 0; frame < 10; frame++)
            {
                play.Tick(1f / 30);
                widths.Add(int.Parse(Regex.Match(play.Show(), @"\[bar (\d+)px\]").Groups[1].Value));
            }
            for (int i = 2; i < widths.Count; i++)
            {
                // No drop may exceed the one before it by more than a pixel of rounding: drops of
                // 8, 6, 4 pass, while 4 then 6 would fail.
                Assert.True(widths[i - 1] - widths[i] <= widths[i - 2] - widths[i - 1] + 1, string.Join(",", widths));
            }

            Monster orc = Spawn(play, 5);
            double health = orc.Health;
            // Monster 5 ignores click damage, while the same 5 through Damage lowers its health.
            orc.DamageMonster(5, Monster.MonsterDamageCategory.Click, 1);
            Assert.Equal(health, orc.Health);
            orc.MonsterTarget.Damage(5, 1, null);
            Assert.True(orc.Health < health);
        }

        [Fact]
        public void AHealthBarKeepsItsSeparatorsWhenAnotherChunkedBarChanges()
        {
            var play = new Play();
            Monster first = Spawn(play, 3);
            // Five hits leave the first beetle one hit from death. The second, hit once, shows 5
            // separators between its 6 chunks.
            for (int hit = 0; hit < 5; hit++)
            {
                first.MonsterTarget.Damage(1, 1, null);
            }
            play.Tick(1);
            Monster second = Spawn(play, 3);
            second.MonsterTarget.Damage(1, 1, null);
            play.Tick(1);
            Assert.Equal(5, Separators(second));

            // The first beetle's death leaves the second with its 5 separators.
            first.MonsterTarget.Damage(1, 1, null);
            play.Tick(1);
            Assert.False(first.IsAlive);
            Assert.Equal(5, Separators(second));
        }

        [Fact]
        public void AMonsterWhoseDataSaysSoSpawnsOthersOnDeath()
        {
            var play = new Play();
            // The data makes monster 4 spawn twice on death, and both skeletons are up 0.4 s after
            // the kill.
            var spawns = new Dictionary<string, object> { { "monster_id", 4L }, { "count", 2L } };
            Monster goblin = Spawn(play, 1, new Dictionary<string, object> { { "spawns_on_death", spawns } });

            goblin.MonsterTarget.Damage(goblin.Health, 1, null);
            play.Tick(0.4f);
            Assert.Equal(2, Area(play).ActiveMonsters.Count(monster => monster.MonsterDef.Name == "Skeleton"));
        }

        [Fact]
        public void AnUndeadMonsterRisesAgainWithoutGivingItsGold()
        {
            var play = new Play();
            Monster skeleton = Spawn(play, 4);
            int handlers = MouseEnterHandlers(skeleton);

            // Killed, the skeleton gives no gold (still 100). After 4.5 s it is alive again at
            // full health, with as many MouseEnter handlers as before.
            skeleton.MonsterTarget.Damage(skeleton.Health, 1, null);
            Assert.False(skeleton.IsAlive);
            Assert.Equal(100, play.Campaign.Gold);
            play.Tick(4.5f);
            Assert.True(skeleton.IsAlive);
            Assert.Equal(skeleton.MonsterDef.MaxHealth, skeleton.Health);
            Assert.Equal(handlers, MouseEnterHandlers(skeleton));
        }
    }
}
