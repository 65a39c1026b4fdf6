using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameScreen.Distractions;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen.Background;
using CrusadersGame.GameScreen.VisualEffects;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>
    /// The live area: its level and quest, what it puts on the field, and its monsters: it spawns
    /// them through its generator from a pool, runs them every frame, and takes a kill's gold and
    /// quest count.
    /// </summary>
    public class Area
    {
        /// <summary>A monster that walked past this x (no hero left to fight) leaves the area.</summary>
        private const float EscapeX = -100;
        /// <summary>Seconds a killed monster stays before it goes back to the pool.</summary>
        private const float DeathSeconds = 0.5f;

        private readonly ObjectPool<Monster, CrusadersGameController> monsterPool = new ObjectPool<Monster, CrusadersGameController>();
        private readonly HashSet<Monster> wiredMonsters = new HashSet<Monster>();
        private readonly List<Monster> monsters = new List<Monster>();
        private readonly MonsterGenerator generator;
        private readonly IEffectSource clickSource = new SimpleEffectSource("Clicking");
        /// <summary>The effects living monsters give the others, and the effects given.</summary>
        private readonly List<KeyValuePair<Monster, AdditionalMonsterEffects>> additionalEffects = new List<KeyValuePair<Monster, AdditionalMonsterEffects>>();
        private readonly List<KeyValuePair<AdditionalMonsterEffects, Effect>> givenEffects = new List<KeyValuePair<AdditionalMonsterEffects, Effect>>();
        private readonly List<Drawable> bloodSplatters = new List<Drawable>();
        private bool failed;

        /// <summary>Area level `level` of the campaign; its quest is done already when the campaign passed it.</summary>
        public Area(CrusadersGameController controller, int level)
        {
            GameController = controller;
            ActiveCampaignData campaign = controller.ActiveCampaignData;
            Def = campaign.Def.Areas[(level - 1) % campaign.Def.Areas.Count].ForLevel(level);
            AreaLevel = new AreaLevel(level, level <= campaign.HighestAreaCompleted ? 0 : Def.QuestKills);
            EffectKeys = new EffectKeyCollection(campaign, null) { Parent = campaign.EffectKeys };
            ScrollingBackground = new ScrollingBackground();
            damageTextPool = new ObjectPool<DamageText>();
            generator = new MonsterGenerator(this);
            Drawable layer = controller.GameScreen.CharacterLayer;
            Distractions = Def.Distractions.Select(data => new Distraction(campaign, data, layer)).ToList();
            controller.GooberManager.ShowGoobers(Def, layer);
            Active = true;
        }

        internal AreaDef Def { get; private set; }
        internal List<Distraction> Distractions { get; private set; }

        public ObjectPool<DamageText> damageTextPool;
        public CrusadersGameController GameController { get; private set; }
        public EffectKeyCollection EffectKeys { get; private set; }
        public bool Active { get; private set; }
        public AreaLevel AreaLevel { get; private set; }
        /// <summary>The background does not scroll in this slice.</summary>
        public float ScrollSpeed { get { return 0; } }
        public double AreaSizeSpeedScale { get { return 1; } }
        public ScrollingBackground ScrollingBackground { get; private set; }
        public IEnumerable<Monster> ActiveMonsters { get { return monsters.Where(monster => monster.Active).ToList(); } }

        public Drawable GetMonsterLayer()
        {
            return GameController.GameScreen.CharacterLayer;
        }

        /// <summary>A splatter on the ground at (x, y), under the monsters, until the area ends; none while the player's Blood setting is off.</summary>
        public void AddBloodSplatter(int x, int y)
        {
            if (User.UserOptions.DisableBlood)
            {
                return;
            }
            Drawable splatter = new Drawable("BloodSplatter");
            splatter.X = x;
            splatter.Y = y;
            GetMonsterLayer().addChildAt(splatter, 0);
            bloodSplatters.Add(splatter);
        }

        /// <summary>A monster gives its effect to the other monsters of the area, those here and those that come, until it goes.</summary>
        public void AddAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects)
        {
            additionalEffects.Add(new KeyValuePair<Monster, AdditionalMonsterEffects>(monster, effects));
            foreach (Monster other in ActiveMonsters.Where(other => other != monster))
            {
                GiveAdditionalMonsterEffects(monster, effects, other);
            }
        }

        public void RemoveAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects)
        {
            additionalEffects.RemoveAll(pair => pair.Value == effects);
            foreach (KeyValuePair<AdditionalMonsterEffects, Effect> given in givenEffects.Where(given => given.Key == effects))
            {
                given.Value.UnApply();
            }
            givenEffects.RemoveAll(given => given.Key == effects);
        }

        private void GiveAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects, Monster other)
        {
            var effect = new Effect(GameController, monster, effects.Effect, other);
            effect.CheckRequirementsAndApply();
            givenEffects.Add(new KeyValuePair<AdditionalMonsterEffects, Effect>(effects, effect));
        }

        public FormationSlot GetAttackTarget(AttackDef.AttackTarget target)
        {
            return GetAttackTarget(target, Enumerable.Empty<FormationSlot>());
        }

        /// <summary>The front-most seat with a hero that can be hit, past those excluded; null when none.</summary>
        public FormationSlot GetAttackTarget(AttackDef.AttackTarget target, IEnumerable<FormationSlot> exclude)
        {
            return GameController.Formation.Slots.Where(slot => slot.ContainsTargetableHero && !exclude.Contains(slot))
                .OrderByDescending(slot => slot.AttackX).FirstOrDefault();
        }

        /// <summary>The party is wiped: at the end of the frame the heroes get up and the campaign goes back an area.</summary>
        public void AreaFailed()
        {
            failed = true;
        }

        public void DeactivateMonster(Monster monster)
        {
            if (!monsters.Remove(monster))
            {
                return;
            }
            monster.Deactivate();
            monster.RemoveFromParent();
            monsterPool.ReturnObject(monster);
        }

        public void HealAllMonstersPercent(double percent)
        {
            foreach (Monster monster in ActiveMonsters.Where(monster => monster.IsAlive))
            {
                monster.HealMonster(monster.MonsterDef.MaxHealth * percent / 100);
            }
        }

        public IEnumerable<Monster> GetMonstersInRange(float x, float y, float range)
        {
            return ActiveMonsters.Where(monster => monster.IsAlive && (monster.X - x) * (monster.X - x) + (monster.Y - y) * (monster.Y - y) <= range * range).ToList();
        }

        /// <summary>A monster from the pool, on the monster layer, activated at (x, y) (the flag's meaning is unknown).</summary>
        public Monster ActivateMonster(MonsterDef def, MonsterGenerator generator, int x, int y, bool flag)
        {
            Monster monster = monsterPool.GetNextObject(GameController);
            if (wiredMonsters.Add(monster))
            {
                monster.OnKilled = MonsterKilled;
                monster.OnClicked = MonsterClicked;
                monster.MonsterGraphic.Events.MouseClick += monster.MonsterClicked;
            }
            GetMonsterLayer().addChild(monster);
            monsters.Add(monster);
            monster.Activate(this, generator, def, x, y);
            foreach (KeyValuePair<Monster, AdditionalMonsterEffects> pair in additionalEffects.Where(pair => pair.Key != monster).ToList())
            {
                GiveAdditionalMonsterEffects(pair.Key, pair.Value, monster);
            }
            return monster;
        }

        public void GotoPrevArea(bool fromUser)
        {
            GameController.SetActiveAreaByID(AreaLevel.Level - 1, fromUser);
        }

        /// <summary>
        /// One frame: the generator may spawn, every monster runs; a monster in the play area is done
        /// coming in, one past the escape line leaves.
        /// </summary>
        internal void Update(float timeElapsed)
        {
            generator.Update(timeElapsed);
            foreach (Monster monster in monsters.ToList())
            {
                if (!monsters.Contains(monster))
                {
                    continue;
                }
                monster.Update(timeElapsed);
                if (monster.Active && monster.Transitioning && monster.X <= GameController.PlayAreaRect.PlayAreaRight)
                {
                    monster.DoneTransitioning();
                }
                if (monster.Active && monster.X <= EscapeX)
                {
                    DeactivateMonster(monster);
                }
            }
            if (failed)
            {
                failed = false;
                GameController.Formation.ReviveHeroes();
                GameController.SetActiveAreaByID(AreaLevel.Level - 1, false);
            }
        }

        /// <summary>The area ends: its monsters and what it put on the field (blood included) go.</summary>
        internal void Deactivate()
        {
            Active = false;
            foreach (Monster monster in monsters.ToList())
            {
                DeactivateMonster(monster);
            }
            EffectKeys.Parent = null;
            Distractions.ForEach(distraction => distraction.Remove());
            bloodSplatters.ForEach(splatter => splatter.RemoveFromParent());
        }

        /// <summary>A real death (an undead rising again is none) gives its gold and counts for the quest.</summary>
        private void MonsterKilled(Monster monster, Monster.LastHitInfo killingBlow, int? deathGraphic, bool realDeath)
        {
            if (!realDeath)
            {
                return;
            }
            ActiveCampaignData campaign = GameController.ActiveCampaignData;
            campaign.AddGold(campaign.EffectKeys.GetEffectChainValue("gold_multiplier", monster.MonsterDef.Gold, null));
            campaign.EventDispatcher.FireMonsterKilled(campaign, monster.MonsterDef);
            if (AreaLevel.CountKill())
            {
                campaign.HighestAreaCompleted = Math.Max(campaign.HighestAreaCompleted, AreaLevel.Level);
                if (User.UserOptions.AutoProgress)
                {
                    GameController.SetActiveAreaByID(campaign.HighestAvailableAreaLevel, false);
                    return;
                }
            }
            monster.SetAnimation("die");
            new SimpleTimer(DeathSeconds, () => DeactivateMonster(monster));
        }

        /// <summary>A click deals the campaign's click damage.</summary>
        private void MonsterClicked(Monster monster)
        {
            double damage = GameController.ActiveCampaignData.ClickDamage;
            monster.DoMonsterHitEffect(damage);
            monster.DamageMonster(damage, Monster.MonsterDamageCategory.Click, 1, clickSource);
        }
    }
}
