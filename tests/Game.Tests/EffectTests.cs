/*
 * Checks effects built from "key,value" strings: how they reach the key collections of the
 * campaign, heroes and monsters, how values combine, timed expiry and refresh, and the callbacks
 * on removal. Apply builds an Effect for an owner from the string and any extra data, marks it to
 * be removed when it finishes, then checks requirements and applies it. Apply returns the effect,
 * so a test can UnApply it and inspect its keys.
 */
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using Xunit;

namespace Game.Tests
{
    public class EffectTests
    {
        private static Effect Apply(Play play, string effectString, IEffectOwner owner, Dictionary<string, object> data = null)
        {
            // The extra data, such as time and stacking, is passed along with the string.
            var effect = new Effect(play.Campaign.GameController, new SimpleEffectSource("test"), EffectDef.GetEffectDefFromString(effectString, data), owner);
            // This must come before applying, so a timed effect leaves the collection when its
            // time runs out, as ATimedEffectEndsAfterItsTimeAndARefreshStartsItAgain expects.
            effect.RemoveOnFinish();
            effect.CheckRequirementsAndApply();
            return effect;
        }

        [Fact]
        public void ACampaignEffectShowsInTheCollectionsUnderIt()
        {
            var play = new Play();
            var goblin = play.Campaign.GameController.Area.ActivateMonster(play.Campaign.CurrentArea.CreateMonsterDef(1, null), null, 1500, 400, false);
            goblin.DoneTransitioning();
            EffectKeyCollection monster = goblin.EffectKeys;

            Effect slow = Apply(play, "monster_speed_mod,-25", play.Campaign);
            Assert.Single(monster.GetEffectsByKey("monster_speed_mod"));
            // The hero's collection also gets the campaign's key.
            Assert.Single(play.Hero(1).EffectKeys.GetEffectsByKey("monster_speed_mod"));
            // A value of -25 percent on a base of 1 gives 0.75.
            Assert.Equal(0.75, monster.GetEffectChainValue("monster_speed_mod", 1, null), 6);
            Assert.Equal(goblin.MonsterDef.Speed * 0.75, goblin.GetCurrentSpeed(), 3);

            slow.UnApply();
            // After UnApply the chain is back to its base of 1.
            Assert.Equal(1, monster.GetEffectChainValue("monster_speed_mod", 1, null));
        }

        [Fact]
        public void AdditiveSumsAndMultiplicativeCompoundsPercents()
        {
            var play = new Play();
            Apply(play, "monster_scale_increase,10", play.Campaign);
            Apply(play, "monster_scale_increase,20", play.Hero(1));
            EffectKeyCollection hero = play.Hero(1).EffectKeys;

            // Additive combining adds the percents: 100 + 10 + 20 = 130. Multiplicative combining
            // compounds them: 100 × 1.1 × 1.2 = 132.
            Assert.Equal(130, hero.GetEffectKeyValue("monster_scale_increase", null, 100, EffectKeyCombineMode.Additive, null), 6);
            Assert.Equal(132, hero.GetEffectKeyValue("monster_scale_increase", null, 100, EffectKeyCombineMode.Multiplicative, null), 6);
            // The campaign sees only its own 10. The hero's effect does not pass up to it.
            Assert.Equal(110, play.Campaign.EffectKeys.GetEffectKeyValue("monster_scale_increase", null, 100, EffectKeyCombineMode.Additive, null), 6);
        }

        [Fact]
        public void ATimedEffectEndsAfterItsTimeAndARefreshStartsItAgain()
        {
            var play = new Play();
            var data = new Dictionary<string, object> { { "time", 2L }, { "time_stack_type", "refresh" } };
            EffectKeyCollection campaign = play.Campaign.EffectKeys;

            Apply(play, "gold_multiplier,50", play.Campaign, data);
            play.Tick(1.5f);
            // Applied again at 1.5 s, the effect restarts its 2 s instead of adding a second
            // effect.
            Apply(play, "gold_multiplier,50", play.Campaign, data);
            Assert.Single(campaign.GetEffectsByKey("gold_multiplier"));
            // At 3 s in total, only 1.5 s have passed since the refresh, so the effect is still
            // there.
            play.Tick(1.5f);
            Assert.Single(campaign.GetEffectsByKey("gold_multiplier"));
            // At 2.1 s after the refresh, the effect has ended.
            play.Tick(0.6f);
            Assert.Empty(campaign.GetEffectsByKey("gold_multiplier"));
        }

        [Fact]
        public void AGoblinsBlowHalvesTheHeroDamageForThreeSeconds()
        {
            var play = new Play();
            var area = play.Campaign.GameController.Area;
            CrusadersGame.GameScreen.Monster goblin = area.ActivateMonster(play.Campaign.CurrentArea.CreateMonsterDef(1, null), null, 900, 360, false);
            goblin.DoneTransitioning();
            // By 1.5 s the goblin's blow has landed and halved the DPS from 1 to 0.5.
            play.Tick(1.5f);
            Assert.Single(play.Hero(1).EffectKeys.GetEffectsByKey("hero_dps_mod"));
            Assert.Equal(0.5, play.Campaign.BaseDPS, 6);

            // Damage equal to the goblin's full health kills it, so no new blow starts the effect
            // again.
            goblin.MonsterTarget.Damage(goblin.Health, 1, null);
            // After 3.5 s the three-second effect has ended and the DPS is back to 1.
            play.Tick(3.5f);
            Assert.Empty(play.Hero(1).EffectKeys.GetEffectsByKey("hero_dps_mod"));
            Assert.Equal(1, play.Campaign.BaseDPS, 6);
        }

        [Fact]
        public void UnApplyTakesTheKeysAwayAndTellsTheCallbacks()
        {
            var play = new Play();
            var told = new List<EffectKeyCollection.EventCallbackType>();
            EffectKeyCollection hero = play.Hero(1).EffectKeys;
            // The effect lands on the campaign, yet this callback on the hero's collection still
            // hears of it being added and removed.
            hero.AddCallback("monster_speed_mod", (type, key, collection) => told.Add(type));
            EffectKey removed = null;
            hero.EffectKeyRemoved += (collection, key) => removed = key;

            Effect slow = Apply(play, "monster_speed_mod,-25", play.Campaign);
            slow.UnApply();

            Assert.Equal(new[] { EffectKeyCollection.EventCallbackType.Added, EffectKeyCollection.EventCallbackType.Removed }, told);
            // The removal event gives the same key object the effect holds.
            Assert.Same(slow.BaseEffectKey, removed);
            Assert.Empty(hero.GetEffectsByKey("monster_speed_mod"));
        }
    }
}
