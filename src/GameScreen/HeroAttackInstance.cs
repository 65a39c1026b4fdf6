/*
 * Runs one hero attack from start to finish, including any attacks chained after it. GetNewAttack
 * takes a pooled instance and holds one reference to it. InitNextInChain rolls stun for each link.
 * StartInternal works out the base damage, picks targets and starts a character animation, passing
 * AttackAnimationFinished as its completion callback. While the animation plays, it calls
 * QueueDamage, DamageMonsterTarget and ShowMonsterHit; these apply hit effects, stun and bonus
 * damage, and record which monsters were hit, stunned or killed. When the last link ends, the
 * caller's callback runs and FinishedUse clears the shared state and returns the instance to the
 * pool once its reference count reaches zero.
 */
namespace CrusadersGame.GameScreen
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using CrusadersGame.Defs;
	using CrusadersGame.Effects;
	using CrusadersGame.GameScreen.Formations.Character;
	using CrusadersGame.GameUtils;
	using UnityGameEngine.Utilities;
	using Utils = UnityGameEngine.Utilities.Utils;
	public class HeroAttackInstance : ICrusadersObject
	{
		/// <summary>
		/// Instances are reused: GetNewAttack takes them from this pool and FinishedUse returns
		/// them, so per-attack state must be reset either there or in Init and InitNextInChain.
		/// </summary>
		private static ObjectPool<HeroAttackInstance, CrusadersGameController> pool = new ObjectPool<HeroAttackInstance, CrusadersGameController>();
		/// <summary>
		/// Timers for delayed bonus damage; each timer returns itself to this pool once its
		/// callback has run.
		/// </summary>
		private static ObjectPool<SimpleTimer> bonusDamageTimerPool = new ObjectPool<SimpleTimer>();

		/// <summary>
		/// These three sets cover the whole chain, because InitNextInChain does not clear them.
		/// Only FinishedUse empties them.
		/// </summary>
		private HashSet<MonsterTarget> stunnedMonsters = new HashSet<MonsterTarget>();
		private HashSet<MonsterTarget> hitMonsters = new HashSet<MonsterTarget>();
		private HashSet<MonsterTarget> killedMonsters = new HashSet<MonsterTarget>();
		private AttackSource source;

		private CrusadersGameController controller;
		private FormationCharacter character;
		private Hero hero;
		/// <summary>
		/// The link of the chain that is running now; originalAttackDef stays the first link for
		/// the life of the instance.
		/// </summary>
		private AttackDef attackDef;
		private int totalHits;
		private long attackTime;
		private AttackDef originalAttackDef;

		/// <summary>
		/// Built in StartInternal for every link except CHAINSOURCE links, which keep the targets
		/// left by the previous link.
		/// </summary>
		private MonsterTargetSource targets;
		/// <summary>
		/// Null means no stun graphic: an add_attack_stun key whose graphic is zero or negative
		/// sets it to null before it reaches Stun.
		/// </summary>
		private Int32? stunGraphic = -1;

		private bool isRegularHeroAttack;

		/// <summary>
		/// Caches CheckShouldApplyEffect per key. Every hit in the attack, across all chained
		/// links, gets the same answer, and each key's handler is asked only once.
		/// </summary>
		private Dictionary<EffectKey, bool> alreadyCheckedEffects = new Dictionary<EffectKey, bool>();
		/// <summary>
		/// Maps a feature to the monsters that already received it. Keys can be
		/// OtherAttackFeatures.Stun, AttackEffectInfo values or EffectKey objects. Each feature is
		/// applied at most once per monster per instance.
		/// </summary>
		private Dictionary<object, HashSet<MonsterTarget>> haveAppliedFeatureToMonster = new Dictionary<object, HashSet<MonsterTarget>>();
		/// <summary>
		/// Scratch collections for DoMonsterHitEffects, reused to avoid allocating on every hit;
		/// that method clears them before it returns.
		/// </summary>
		private List<MonsterTarget> tmpMonstersForHitEffects = new List<MonsterTarget>();
		private List<EffectKey> tmpMonsterHitEffects = new List<EffectKey>();
		private HashSet<Effect> tmpMonsterHitEffectSources = new HashSet<Effect>();
		private bool doesStun;
		private float stunLength;
		private AttackCallback callback;

		/// <summary>
		/// Raised by AnimationSequenceFinished with this instance and the sequence that just ended.
		/// </summary>
		public Action<HeroAttackInstance, AttackDef.AttackFrameSequence> OnAnimationSequenceFinished;

		/// <summary>
		/// finished is true only when the animation of the last link completed; it is false for a
		/// failed start, an interrupted animation or a chained link that could not start.
		/// </summary>
		public delegate void AttackCallback(bool finished, HeroAttackInstance attack);

		public enum OtherAttackFeatures
		{
			Stun
		}

		public HeroAttackInstance(CrusadersGameController controller)
		{
			this.controller = controller;
		}

		public AttackSource Source
		{
			get { return this.source; }
		}
		/// <summary>
		/// Same fields as Source, plus an extra object that effect code can read back through
		/// ISource&lt;T&gt;. DoMonsterHitEffects uses it to attach the UpgradeDef of a hit-effect
		/// key.
		/// </summary>
		public AttackSource<T> GetSourceWithAdditional<T>(T additional)
		{
			return new AttackSource<T>
			{
				Hero = this.hero,
				AttackDef = this.originalAttackDef,
				ActiveChainedAttack = this.attackDef,
				AttackInstance = this,
				OtherSource = additional
			};
		}

		/// <summary>
		/// Lets effect code ask the attack for its parts through ISource&lt;T&gt;.GetAs. The
		/// AttackDef view returns the first link of the chain, while the ChainedAttackDef view
		/// returns the link that is running.
		/// </summary>
		public class AttackSource : IEffectSource, ISource<Hero>, ISource<AttackDef>, ISource<ChainedAttackDef>, ISource<HeroAttackInstance>, ICrusadersObject
		{
			public Hero Hero;
			public AttackDef AttackDef;
			public AttackDef ActiveChainedAttack;
			public HeroAttackInstance AttackInstance;

			Hero ISource<Hero>.GetAs()
			{
				return this.Hero;
			}

			AttackDef ISource<AttackDef>.GetAs()
			{
				return this.AttackDef;
			}
			/// <summary>
			/// A new wrapper is built on every call, so two calls never return the same object.
			/// </summary>
			ChainedAttackDef ISource<ChainedAttackDef>.GetAs()
			{
				return new ChainedAttackDef
				{
					AttackDef = this.ActiveChainedAttack
				};
			}
			HeroAttackInstance ISource<HeroAttackInstance>.GetAs()
			{
				return this.AttackInstance;
			}
		}
		public class AttackSource<T> : AttackSource, ISource<T>
		{
			public T OtherSource;

			T ISource<T>.GetAs()
			{
				return this.OtherSource;
			}
		}

		public class ChainedAttackDef : ICrusadersObject
		{
			public AttackDef AttackDef;
		}

		/// <summary>
		/// refCount is set to zero and then KeepInUse is called, so a fresh or reused instance
		/// starts with exactly one reference. Start releases it on failure; otherwise
		/// AttackAnimationFinished or FinishedEarlyExitJumpBack releases it.
		/// </summary>
		public static HeroAttackInstance GetNewAttack(CrusadersGameController controller, FormationCharacter character, Hero hero, AttackDef attackDef, bool isRegularHeroAttack)
		{
			var inst = pool.GetNextObject(controller);
			inst.refCount = 0;
			inst.Init(character, hero, attackDef, isRegularHeroAttack);
			inst.KeepInUse();
			return inst;
		}

		public FormationCharacter Character
		{
			get { return this.character; }
		}
		public Hero Hero
		{
			get { return this.hero; }
		}
		public AttackDef AttackDef
		{
			get { return this.attackDef; }
		}
		public int TotalHits
		{
			get { return this.totalHits; }
		}

		public IEnumerable<MonsterTarget> StunnedMonsters { get { return this.stunnedMonsters; } }
		public IEnumerable<MonsterTarget> HitMonsters { get { return this.hitMonsters; } }
		public IEnumerable<MonsterTarget> KilledMonsters { get { return this.killedMonsters; } }
		public bool HasAttackHit(MonsterTarget target)
		{
			return this.hitMonsters.Contains(target);
		}

		public Int64 AttackTime { get { return this.attackTime; } }
		public AttackDef OriginalAttackDef { get { return this.originalAttackDef; } }
		public MonsterTargetSource TargetSource { get { return this.targets; } }

		/// <summary>
		/// Sets up the fields that stay fixed for the whole chain, then sets up the first link.
		/// </summary>
		private void Init(FormationCharacter character, Hero hero, AttackDef attackDef, bool isRegularHeroAttack)
		{
			this.originalAttackDef = attackDef;
			this.character = character;
			this.hero = hero;
			this.isRegularHeroAttack = isRegularHeroAttack;

			this.InitNextInChain(attackDef);
		}

		/// <summary>
		/// Runs once per link. It resets the hit count and timestamp and rolls a new stun, so each
		/// link decides stun on its own.
		/// </summary>
		private void InitNextInChain(AttackDef attackDef)
		{
			this.totalHits = 0;
			this.attackTime = Utils.GetTimer();
			this.attackDef = attackDef;

			this.doesStun = false;
			this.stunLength = 0;

			if (attackDef.AnimationInfo.StunOnHit > 0)
			{
				if (attackDef.AnimationInfo.StunChance.HasValue)
				{
					// StunChance is a percentage. For example, 25 becomes 0.25, and a RandomDouble
					// result of 0.2 (at most 0.25) turns stun on.
					var chance = attackDef.AnimationInfo.StunChance.Value / 100.0;
					this.doesStun = Utils.RandomDouble() <= chance;
				}
				else
				{
					this.doesStun = true;
				}

				if (this.doesStun)
				{
					this.stunLength = attackDef.AnimationInfo.StunOnHit;
					this.stunGraphic = attackDef.AnimationInfo.StunGraphic;
				}
			}

			// Check for any effects that could stun the monster
			foreach (var stunKey in this.hero.EffectKeys.GetEffectsByKey("add_attack_stun", EffectKeyCollection.ParentMode.IncludeParents, new EffectKeyQueryParams(this.controller, false, true, true)))
			{
				// Every key that passes its check and its chance roll turns stun on, but only a
				// longer duration replaces the length and graphic. With a base stun of 2, a key
				// lasting 3 wins; a key lasting 1 still turns stun on but leaves 2.
				if (this.CheckShouldApplyEffect(stunKey))
				{
					var chance = SafeRead.Double(stunKey.Data, "chance") / 100.0;
					if (Utils.RandomDouble() <= chance)
					{
						this.doesStun = true;
						var length = (float)SafeRead.Double(stunKey.Data, "duration");
						if (length > this.stunLength)
						{
							this.stunLength = length;
							this.stunGraphic = SafeRead.Int(stunKey.Data, "graphic");
							if (this.stunGraphic.GetValueOrDefault() <= 0)
							{
								this.stunGraphic = null;
							}
						}
					}
				}
			}

			// A new source is built per link so that ActiveChainedAttack follows the running link
			// while AttackDef keeps the first one.
			this.source = new AttackSource
			{
				Hero = this.hero,
				AttackDef = this.originalAttackDef,
				ActiveChainedAttack = attackDef,
				AttackInstance = this
			};
		}

		/// <summary>
		/// Stores the callback used when the attack ends. If the first link cannot start, the
		/// callback gets false right away and the initial reference is released.
		/// </summary>
		public bool Start(AttackCallback callback)
		{
			this.callback = callback;

			if (!this.StartInternal())
			{
				this.MakeCallback(false);
				this.FinishedUse();
				return false;
			}
			return true;
		}

		/// <summary>
		/// A link's custom sequences take the place of the hero's default animation frames.
		/// </summary>
		private AnimationSequencesDef GetAnimationSequences()
		{
			if (this.attackDef.AnimationInfo.CustomSequences != null) return this.attackDef.AnimationInfo.CustomSequences;
			return this.hero.Def.AnimationFrames;
		}

		private bool StartInternal()
		{
			// Damage for this link alone. Non-ultimate attacks then pass it through the
			// additional_attack_damage_mod effect chain.
			var baseDamage = this.hero.AttackDamage(this.attackDef, Hero.FieldedMode.UseFieldedStatus, Hero.TargetsMode.ForSingleTarget, Hero.ChainedAttacksMode.ThisAttackOnly);
			if (!this.attackDef.IsUltimate) baseDamage = this.hero.EffectKeys.GetEffectChainValue("additional_attack_damage_mod", baseDamage, new EffectKeyQueryParams(this.controller, false, true, true));
			if (this.attackDef.Target != AttackDef.AttackTarget.CHAINSOURCE)
			{
				// Chain source doesn't use its own targets, but instead uses the targets from its primary attack
				this.targets = new MonsterTargetSource(this.attackDef, this.controller.Area, this.isRegularHeroAttack ? this.hero.EffectKeys : null, this.Character);
			}
			// Attacks aimed at GROUND or NONE go ahead with no living targets; any other target
			// type aborts the link.
			if (this.targets.AliveTargetCount == 0 && this.attackDef.Target != AttackDef.AttackTarget.GROUND && this.attackDef.Target != AttackDef.AttackTarget.NONE)
			{
				// No valid monster targets
				return false;
			}

			// Paired with Deactivate in AttackAnimationFinished; a link that aborts above is never
			// activated.
			this.attackDef.Activate();

			// Only the first link of a regular attack reports AttackStarted; the matching
			// AttackDone is sent from MakeCallback.
			if (this.attackDef == this.originalAttackDef && this.isRegularHeroAttack) this.hero.AttackStarted(this);

			if (this.controller.CurrentRules.RandomAttackDamageMult != null)
			{
				var randRange = this.controller.CurrentRules.RandomAttackDamageMult;
				// Picks a multiplier evenly between First and Second. With a range of 0.9 to 1.1
				// and a RandomDouble result of 0.5, the result is 0.9 + 0.5 × 0.2 = 1.0.
				var percent = (Utils.RandomDouble() * (randRange.Second - randRange.First)) + (randRange.First);
				baseDamage *= percent;
			}

			// Each animation type reports back through AttackAnimationFinished. A melee animation
			// name not matched below falls back to the jump attack.
			switch (this.attackDef.AnimationInfo.Type)
			{
				case AttackDef.AttackAnimationInfo.AttackType.MELEE:
					switch (this.attackDef.AnimationInfo.Animation)
					{
						case "backstab":
							this.Character.StartAttackAnimation<FormationCharacterAnimationBackstabAttack>(this.GetAnimationSequences(), this, this.targets,
								baseDamage, this.AttackAnimationFinished);
							break;
						case "whirl":
							this.Character.StartAttackAnimation<FormationCharacterAnimationWhirlAttack>(this.GetAnimationSequences(), this, this.targets,
								baseDamage, this.AttackAnimationFinished);
							break;
						case "split_sequence_multi_target":
							this.Character.StartAttackAnimation<FormationCharacterAnimationMultiTargetJumpAttack>(this.GetAnimationSequences(), this, this.targets,
								baseDamage, this.AttackAnimationFinished);
							break;
						case "spawn_guenhwyvar":
							this.Character.StartAttackAnimation<FormationCharacterAnimationGuenhwyvarSpawn>(this.GetAnimationSequences(), this, this.targets,
								baseDamage, this.AttackAnimationFinished);
							break;
						default:
							this.Character.StartAttackAnimation<FormationCharacterAnimationJumpAttack>(this.GetAnimationSequences(), this, this.targets,
							baseDamage, this.AttackAnimationFinished);
							break;
					}
					break;
				case AttackDef.AttackAnimationInfo.AttackType.RANGED:
					this.Character.StartAttackAnimation<FormationCharacterAnimationRangedAttack>(this.GetAnimationSequences(), this, this.targets,
						baseDamage, this.AttackAnimationFinished);
					break;
				// This case and the next one set up their animation directly with GetAnimation and
				// SetAnimation, and pass neither the targets nor baseDamage.
				case AttackDef.AttackAnimationInfo.AttackType.STRIX_ULT:
					var strixUlt = this.Character.GetAnimation<FormationCharacterAnimationStrixUltimate>(true);
					strixUlt.Start(this.controller, this.AttackAnimationFinished);
					this.Character.SetAnimation(strixUlt);
					break;
				case AttackDef.AttackAnimationInfo.AttackType.NRAKK_ULT:
					var animation = this.Character.GetAnimation<FormationCharacterAnimationNrakkUltimate>(true);
					animation.Start(this.hero.Def.AnimationFrames, this, this.AttackAnimationFinished);
					this.Character.SetAnimation(animation);
					break;
			}

			return true;
		}

		/// <summary>
		/// Deactivates the link that just ended. If it completed and has a chained link, that link
		/// starts while the reference is kept for it. If the chained link cannot start, attackDef
		/// is restored so the return-to-formation animation uses the sequences of the link that
		/// just ran, and FinishedEarlyExitJumpBack then reports false.
		/// </summary>
		private void AttackAnimationFinished(bool animationFinished)
		{
			this.attackDef.Deactivate();

			if (animationFinished)
			{
				if (this.attackDef.ChainedAttackDef != null)
				{
					var origAttackDef = this.attackDef;
					this.InitNextInChain(this.attackDef.ChainedAttackDef);

					if (!this.StartInternal())
					{
						this.attackDef = origAttackDef;
						this.Character.StartAttackAnimation<FormationCharacterAnimationReturnToFormation>(this.GetAnimationSequences(), this, null,
							0, this.FinishedEarlyExitJumpBack);
					}
					// Returns without FinishedUse, because the chained link or the jump-back
					// animation still needs this instance.
					return;
				}
				else
				{
					this.MakeCallback(true);
				}
			}
			else
			{
				this.MakeCallback(false);
			}

			this.FinishedUse();
		}
		/// <summary>
		/// Ends a chain whose next link could not start; the chain counts as not finished.
		/// </summary>
		private void FinishedEarlyExitJumpBack(bool notUsed)
		{
			this.MakeCallback(false);
			this.FinishedUse();
		}

		/// <summary>
		/// Clears the callback before calling it, so the caller hears back at most once. AttackDone
		/// is sent for regular attacks every time this runs.
		/// </summary>
		private void MakeCallback(bool finished)
		{
			var cb = this.callback;
			this.callback = null;
			if (cb != null)
			{
				cb(finished, this);
			}

			if (this.isRegularHeroAttack) this.hero.AttackDone(this);
		}

		/// <summary>
		/// Applies the per-target modifier first. For example, an amount of 100 with a
		/// DamageModifier of 0.5 queues 50.
		/// </summary>
		public QueuedDamageToken QueueDamage(FormationCharacterAnimationAttack.TargetInfo target, double amount, int numUniqueHits, Target source, double? time = null)
		{
			return this.QueueDamage(target.Target, amount * target.DamageModifier, numUniqueHits, source, time);
		}
		/// <summary>
		/// Removes the DoT share so the queued amount matches the direct part that
		/// DamageMonsterTarget later deals. With a PercentOfAttackDamage of 0.25, 100 queues 75. An
		/// amount of zero or less queues nothing and returns null.
		/// </summary>
		private QueuedDamageToken QueueDamage(MonsterTarget target, double amount, int numUniqueHits, Target source, double? time = null)
		{
			// Don't queue damage if the monster is already dead
			if (target == null) return null;
			if (this.attackDef.AnimationInfo.DoT != null)
			{
				amount *= (1 - this.attackDef.AnimationInfo.DoT.PercentOfAttackDamage);
			}
			if (amount <= 0) return null;
			return target.QueueDamage(amount, numUniqueHits, source, time);
		}

		/// <summary>
		/// Passes along the token queued for this target so the real hit unqueues it, then drops it
		/// from the TargetInfo so it cannot be unqueued twice.
		/// </summary>
		public Target.DamageResult DamageMonsterTarget(FormationCharacterAnimationAttack.TargetInfo target, double? amount, int numUniqueHits, Projectile projectile = null)
		{
			if (target == null) return new Target.DamageResult { Hit = false, Killed = false, NumUniqueHits = numUniqueHits };

			if (amount != null)
			{
				amount *= target.DamageModifier;
			}
			var result = this.DamageMonsterTarget(target.Target, amount, numUniqueHits, target.QueuedDamage, projectile);
			target.QueuedDamage = null;
			return result;
		}

		/// <summary>
		/// A null amount deals zero damage and skips hit effects, stun, bonus damage and
		/// hitMonsters. A hit still raises totalHits.
		/// </summary>
		public Target.DamageResult ShowMonsterHit(FormationCharacterAnimationAttack.TargetInfo target, int numUniqueHits)
		{
			return this.DamageMonsterTarget(target.Target, null, numUniqueHits, null, null);
		}

		public bool CheckShouldApplyEffect(EffectKey key)
		{
			if (this.alreadyCheckedEffects.ContainsKey(key))
			{
				return this.alreadyCheckedEffects[key];
			}

			var apply = this.CheckShouldApplyEffectInternal(key);
			this.alreadyCheckedEffects.Add(key, apply);
			return apply;
		}
		/// <summary>
		/// A key with every_num_attacks is decided only by its EveryAttackHandler, so its
		/// optional_attack_ids are not checked. Otherwise optional_attack_ids must contain the ID
		/// of the running link.
		/// </summary>
		private bool CheckShouldApplyEffectInternal(EffectKey key)
		{
			if (key.Data.ContainsKey("every_num_attacks"))
			{
				var handler = key.GetActiveEffectKeyHandler<EveryAttackHandler>(this.controller, false, true);
				if (handler != null && handler.ShouldActivate())
				{
					return true;
				}
				return false;
			}

			if (key.Data.ContainsKey("optional_attack_ids") && !SafeRead.ListInt(key.Data, "optional_attack_ids", null, true).Contains(this.attackDef.ID))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Main hit routine. Both full health and first hit are captured before damage lands,
		/// because the damage and the hitMonsters update below would change them.
		/// </summary>
		public Target.DamageResult DamageMonsterTarget(MonsterTarget target, double? amount, int numUniqueHits, QueuedDamageToken damageToken = null, Projectile projectile = null)
		{
			if (target == null) return new Target.DamageResult { Hit = false, Killed = false, NumUniqueHits = numUniqueHits };
			if (damageToken != null) target.UnqueueDamage(damageToken);

			if (this.attackDef == null) return new Target.DamageResult { Hit = false, Killed = false, NumUniqueHits = numUniqueHits };
			
			var monsterAtFullHealth = target.TargetMonster != null && target.TargetMonster.Health >= target.TargetMonster.MonsterDef.MaxHealth;
			var firstHitTarget = !this.hitMonsters.Contains(target);

			// Before-damage effects run only for real damage that the target reports will hit.
			if (target.DamageWillHit() && amount != null) this.DoMonsterHitEffects(MonsterHitMode.BeforeDamage, target, null);

			Target.DamageResult result;
			if (this.attackDef.AnimationInfo.DoT != null)
			{
				// Splits the damage. With 100 damage and a PercentOfAttackDamage of 0.25, 75 is
				// dealt now and 25 is handed to AddDot to deal over time.
				result = target.Damage((1 - this.attackDef.AnimationInfo.DoT.PercentOfAttackDamage) * (amount ?? 0), numUniqueHits, this.source);
				target.AddDot(this.attackDef.AnimationInfo.DoT, this.source, this.attackDef.AnimationInfo.DoT.PercentOfAttackDamage * (amount ?? 0));
			}
			else
			{
				result = target.Damage(amount ?? 0, numUniqueHits, this.source);
			}
			
			// Everything in this block needs a landed hit, a real monster that accepts effects and
			// a non-null amount.
			if (result.Hit && target.TargetMonster != null && target.TargetMonster.AvailableForEffects && amount != null)
			{
				this.DoMonsterHitEffects(MonsterHitMode.AfterDamage, target, result);

				// Any monster hit bonus effects
				if (this.doesStun && this.CanApplyFeatureToMonster(OtherAttackFeatures.Stun, target))
				{
					// Flagged before stunning, so a monster is stunned at most once per instance
					// even when hit many times.
					this.SetAppliedFeatureFlag(OtherAttackFeatures.Stun, target);

					// increase_stun_time keys, filtered by this link's attack IDs, add to the
					// rolled length. For example, 2 plus 0.5 gives a 2.5 stun.
					var length = this.stunLength + (float)this.hero.EffectKeys.GetEffectKeyValue("increase_stun_time", null, 0, 0, new EffectKeyQueryParams(this.controller, false, true, true, false, true, AttackDef.GetOptionalAttackIdsFilterFunc(this.attackDef)), null);

					target.Stun(length, this.stunGraphic);
					this.stunnedMonsters.Add(target);
				}

				// Bonus damage applies only to regular hero attacks. Each family of keys is worked
				// out from amount after the target modifier but before the DoT split.
				if (this.isRegularHeroAttack)
				{
					var queryParams = new EffectKeyQueryParams(this.controller, false, true, true);
					foreach (var key in this.hero.EffectKeys.GetEffectsByKey("bonus_damage_range", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
					{
						if (!this.CheckShouldApplyEffect(key)) continue;
						// For example, with a computed amount of 50, a min_amount of 20, a
						// BonusMult of 1 and a RandomDouble result of 0.5, the percent is 0.2 +
						// 0.5 × 0.3 = 0.35, so 1000 damage adds 350.
						var max = key.GetDefaultComputedAmount() / 100.0;
						var min = SafeRead.Double(key.Data, "min_amount") * key.BonusMult / 100.0;
						var percent = min + (Utils.RandomDouble() * (max - min));
						var newDamage = percent * amount.Value;
						var customPopup = new Monster.CustomDamagePopup
						{
							Color = UnityEngine.Color.red,
							CustomGraphic = null
						};
						this.BonusDamageWithPopup(key, target, newDamage, customPopup);
					}
					// Both key names are handled the same way: a computed amount of 30 adds 30
					// percent of the hit as bonus damage.
					foreach (var key in this.hero.EffectKeys.GetEffectsByKey("bonus_damage_every", EffectKeyCollection.ParentMode.IncludeParents, queryParams).Concat(this.hero.EffectKeys.GetEffectsByKey("next_attack_bonus_damage", EffectKeyCollection.ParentMode.IncludeParents, queryParams)))
					{
						if (!this.CheckShouldApplyEffect(key)) continue;
						var percent = key.GetDefaultComputedAmount() / 100.0;
						var newDamage = percent * amount.Value;
						var customPopup = new Monster.CustomDamagePopup
						{
							Color = UnityEngine.Color.red,
							CustomGraphic = null
						};
						this.BonusDamageWithPopup(key, target, newDamage, customPopup);
					}
					// This key calculates the damage based on pre-damage monster hp, and therefore shouldn't be done when the attack will kill the monster
					if (!monsterAtFullHealth)
					{
						foreach (var key in this.hero.EffectKeys.GetEffectsByKey("bonus_damage_when_monster_damaged", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
						{
							if (!this.CheckShouldApplyEffect(key)) continue;
							var newDamage = (key.GetDefaultComputedAmount() / 100.0) * amount.Value;
							this.BonusDamageWithPopup(key, target, newDamage);
						}
					}
					// Computed lazily, and at most once per hit, only after a key passes its
					// check.
					bool? monsterAttacking = null;
					foreach (var key in this.hero.EffectKeys.GetEffectsByKey("bonus_damage_when_monster_attacking", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
					{
						if (!this.CheckShouldApplyEffect(key)) continue;
						if (monsterAttacking == null)
						{
							monsterAttacking = this.controller.Formation.Slots.Any(s => s.IsMonsterAttacking(target.TargetMonster));
						}
						if (monsterAttacking.Value)
						{
							var newDamage = (key.GetDefaultComputedAmount() / 100.0) * amount.Value;
							this.BonusDamageWithPopup(key, target, newDamage);
						}
					}
					foreach (var key in this.hero.EffectKeys.GetEffectsByKey("bonus_damage_monster_percent_from_party_range", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
					{
						if (!this.CheckShouldApplyEffect(key)) continue;
						// the value of the key is basically ((distance * slope ) + offset) where lower distance = more bonus damage
						var computed = EffectKeyCollection.DistanceFromPartyValue(target.TargetMonster, this.controller, EffectKeyCollection.PartyDistanceMode.DistanceFromParty, key.GetDefaultComputedAmount(), key.Data);
						// Only a positive distance value adds damage; a monster too far away gets
						// no bonus and keeps its normal impact graphic.
						if (computed > 0)
						{
							var percent = (computed / 100.0);
							var newDamage = percent * amount.Value;
							this.BonusDamageWithPopup(key, target, newDamage);

							// not the 'correct' place for something like this, but it is simplest, w/o adding in more data to the DF we'd have to create one per attack
							if (key.Data.ContainsKey("alternate_hit_graphic") && projectile != null)
							{
								projectile.ImpactGraphicID = SafeRead.Int(key.Data, "alternate_hit_graphic");
							}
						}
					}
					foreach (var key in this.hero.EffectKeys.GetEffectsByKey("attack_crit_chance", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
					{
						if (!this.CheckShouldApplyEffect(key)) continue;
						// chance is a percentage and the computed amount is a multiplier, not a
						// percent. With a chance of 10 and an amount of 3, one roll in ten adds 3
						// times the hit as crit damage, shown after 0.2 seconds instead of 0.5.
						var chance = SafeRead.Double(key.Data, "chance") / 100.0;
						var r = Utils.RandomDouble();
						if (r < chance)
						{
							var newDamage = key.GetDefaultComputedAmount() * amount.Value;
							this.BonusDamageWithPopup(key, target, newDamage, Monster.CritPopup, 0.2f);
						}
					}
				}
			}

			// totalHits counts every hit, even display-only ones. hitMonsters and AttackLanded
			// need real damage, and AttackLanded fires only on the first hit on each monster
			// during the instance.
			if (result.Hit)
			{
				++this.totalHits;

				if (amount != null)
				{
					this.hitMonsters.Add(target);
					if (firstHitTarget && this.isRegularHeroAttack) this.hero.AttackLanded(this, target, result, amount.Value);
				}

				if (result.Killed) this.killedMonsters.Add(target);
			}

			return result;
		}

		/// <summary>
		/// Unless separate_popup is false, the bonus is delayed through a pooled timer (0.5 seconds
		/// by default) so it shows as its own popup after the main hit; otherwise it lands at once.
		/// </summary>
		private void BonusDamageWithPopup(EffectKey effectKey, MonsterTarget target, double damageAmount, Monster.CustomDamagePopup? customPopup = null, float delay = 0.5f)
		{
			// default is to have a separate hit popup
			if (!effectKey.Data.ContainsKey("separate_popup") || SafeRead.Bool(effectKey.Data, "separate_popup"))
			{
				var timer = HeroAttackInstance.bonusDamageTimerPool.GetNextObject();
				timer.Start(delay, () => {
					BonusDamageWithPopupInternal(effectKey, target, damageAmount, customPopup);
					HeroAttackInstance.bonusDamageTimerPool.ReturnObject(timer);
				}, false);
			}
			else
			{
				BonusDamageWithPopupInternal(effectKey, target, damageAmount, customPopup);
			}
		}

		/// <summary>
		/// The bonus is dealt as zero unique hits. If it does not register as a hit on a real
		/// monster, a damage number is still shown, using the custom color when one is given or the
		/// DPS category otherwise.
		/// </summary>
		private void BonusDamageWithPopupInternal(EffectKey effectKey, MonsterTarget target, double damageAmount, Monster.CustomDamagePopup? customPopup)
		{
			var res = target.Damage(damageAmount, 0, this.source, customPopup);
			if (!res.Hit && target.HasRealMonster)
			{
				if (customPopup != null)
				{
					target.TargetMonster.PopCustomDamageText(damageAmount, customPopup.Value.Color, customPopup.Value.CustomGraphic, 0);
				}
				// Currently we always need a popup, since if we are doing a bonus, it's the end of the effect chain
				else
				{
					target.TargetMonster.PopDamageText(damageAmount, Monster.MonsterDamageCategory.DPS);
				}
			}
		}

		/// <summary>
		/// True unless this feature has already been flagged for this monster during the instance.
		/// </summary>
		public bool CanApplyFeatureToMonster(object feature, MonsterTarget target)
		{
			if (this.haveAppliedFeatureToMonster.ContainsKey(feature))
			{
				if (this.haveAppliedFeatureToMonster[feature].Contains(target)) return false;
			}
			return true;
		}
		/// <summary>
		/// Creates the monster set for a feature the first time that feature is flagged.
		/// </summary>
		public void SetAppliedFeatureFlag(object feature, MonsterTarget target)
		{
			if (!this.haveAppliedFeatureToMonster.ContainsKey(feature)) this.haveAppliedFeatureToMonster.Add(feature, new HashSet<MonsterTarget>());
			this.haveAppliedFeatureToMonster[feature].Add(target);
		}

		enum MonsterHitMode
		{
			BeforeDamage,
			AfterDamage
		}

		/// <summary>
		/// Uses the attack sequence that is running when the active animation is an attack with
		/// one, and otherwise the first frame sequence of the link. Each effect index of a sequence
		/// is applied at most once per monster.
		/// </summary>
		private void DoMonsterHitEffects(MonsterHitMode mode, MonsterTarget target, Target.DamageResult? damageResult)
		{
			var sequence = this.attackDef.AnimationInfo.GetAttackFrameSequence(0, false);
			if (this.character.ActiveAnimation is FormationCharacterAnimationAttack)
			{
				var attackAnim = (FormationCharacterAnimationAttack)this.character.ActiveAnimation;
				if (attackAnim.RunningAttackSequence != null)
				{
					sequence = attackAnim.RunningAttackSequence;
				}
			}

			// mode chooses between the sequence's before-damage and after-damage effect lists.
			var effects = sequence == null ? null : mode == MonsterHitMode.BeforeDamage ? sequence.EffectsOnMonstersBeforeDamage : sequence.EffectsOnMonstersAfterDamage;
			if (sequence != null && effects != null)
			{
				for (var i = 0; i < effects.Count; ++i)
				{
					var applyInfo = new AttackEffectInfo
					{
						Index = i,
						Seq = sequence
					};

					// AttackEffectInfo is a struct, so two keys holding the same Index and Seq
					// match in the feature dictionary.
					if (this.CanApplyFeatureToMonster(applyInfo, target))
					{
						this.SetAppliedFeatureFlag(applyInfo, target);

						// Convert the effect to an actual target effect
						this.AddTargetEffect(
							effects[i],
							target.TargetMonster, this.source,
							target.TargetMonster);
					}
				}
			}

			// Any monster hit bonus effects
			if (this.isRegularHeroAttack)
			{
				var queryParams = new EffectKeyQueryParams(this.controller, false, true, true);
				// Collects add_monster_hit_effects keys, then adds the
				// additional_monster_hit_effects of each parent effect, once per parent effect.
				this.tmpMonsterHitEffects.AddRange(this.hero.EffectKeys.GetEffectsByKey("add_monster_hit_effects", EffectKeyCollection.ParentMode.IncludeParents, queryParams));

				// count is read once, so sub-keys appended inside the loop are not expanded again.
				for (int count = this.tmpMonsterHitEffects.Count, j = 0; j < count; j++)
				{
					var key = this.tmpMonsterHitEffects[j];
					var src = key.ParentEffect;
					if (src.EffectBonuses != null && !this.tmpMonsterHitEffectSources.Contains(src))
					{
						this.tmpMonsterHitEffectSources.Add(src);
						foreach (var subKey in src.EffectBonuses.GetEffectsForOutput("additional_monster_hit_effects", EffectKeyCollection.ParentMode.IncludeParents))
						{
							this.tmpMonsterHitEffects.Add(subKey);
						}
					}
				}

				foreach (var key in this.tmpMonsterHitEffects)
				{
					// When reqs is present, the key applies only if one listed requirement is met.
					// killing_blow needs a result showing a hit and a kill, so it can never pass
					// in BeforeDamage mode, where the result is null.
					var can = true;
					if (key.Data.ContainsKey("reqs"))
					{
						can = false;
						foreach (var req in SafeRead.ListString(key.Data, "reqs", null, true))
						{
							switch (req)
							{
								case "killing_blow":
									if (damageResult != null)
									{
										if (damageResult.Value.Hit)
										{
											if (damageResult.Value.Killed)
											{
												can = true;
											}
										}
									}
									break;
							}
						}
					}

					if (key.Data.ContainsKey("chance"))
					{
						// chance is a percentage: with 30, a roll above 0.3 skips the key.
						var chance = SafeRead.Double(key.Data, "chance") / 100.0;
						var random = Utils.RandomDouble();
						if (random > chance)
						{
							can = false;
						}
					}
					if (!can) continue;

					// The hit monster always comes first; range adds the monsters near it, and
					// they get the same effect.
					this.tmpMonstersForHitEffects.Add(target);
					if (key.Data.ContainsKey("range"))
					{
						var range = SafeRead.Double(key.Data, "range");
						this.tmpMonstersForHitEffects.AddRange(
							this.controller.Area.GetMonstersInRange(target.X, target.Y, (float)range).Select(m => m.MonsterTarget));
					}
					foreach (var singleTarget in this.tmpMonstersForHitEffects)
					{
						if (singleTarget.AvailableForEffects && this.CanApplyFeatureToMonster(key, singleTarget))
						{
							// By default the running link's ID is checked against
							// optional_attack_ids; use_chained_attack set to false checks the
							// first link's ID instead.
							int attackId = this.attackDef.ID;
							if (key.Data.ContainsKey("use_chained_attack") && !SafeRead.Bool(key.Data, "use_chained_attack"))
							{
								attackId = this.originalAttackDef.ID;
							}
							if (!key.Data.ContainsKey("optional_attack_ids") || SafeRead.ListInt(key.Data, "optional_attack_ids", null, true).Contains(attackId))
							{
								if (key.Data.ContainsKey("monster_effect"))
								{
									// after_damage decides which of the two calls per hit applies
									// this key, so it runs in only one of them.
									var afterDamage = key.Data.ContainsKey("after_damage") && SafeRead.Bool(key.Data, "after_damage");
									if ((afterDamage && mode == MonsterHitMode.AfterDamage) ||
											(!afterDamage && mode == MonsterHitMode.BeforeDamage))
									{
										// Flagged before the effect is built, so the monster is
										// marked even when AddTargetEffect declines because of a
										// per-hero limit.
										this.SetAppliedFeatureFlag(key, singleTarget);
										var copy = Utils.CopyObject(SafeRead.DictStrObj(key.Data, "monster_effect"));
										var effectString = SafeRead.GetString(copy, "effect_string");
										var amount = key.GetDefaultComputedAmount();
										// Both amount placeholders in effect_string are replaced
										// with the key's computed amount; for example, 12 puts 12
										// in the string before the EffectDef is built.
										effectString = effectString.Replace("$amount", "" + amount).Replace("$(amount)", "" + amount);
										copy["effect_string"] = effectString;
										var effectDef = EffectDef.GetEffectDefFromString(null, copy);
										var upgradeDef = key.Source.GetThisAs<UpgradeDef>();
										IEffectOwner useOwner = singleTarget.TargetMonster;
										// The owner is the monster by default; target_global and
										// then target_hero can replace it, and target_hero wins
										// when both are set.
										if (key.Data.ContainsKey("target_global") && SafeRead.Bool(key.Data, "target_global"))
										{
											useOwner = this.controller.ActiveCampaignData;
										}
										if (key.Data.ContainsKey("target_hero") && SafeRead.Bool(key.Data, "target_hero"))
										{
											useOwner = this.hero;
										}
										// With override_from, the source is a plain named source,
										// the owner is not set to the hero and the owner name is
										// overridden. Otherwise the source carries this attack
										// plus the key's UpgradeDef.
										var sourceObj = key.Data.ContainsKey("override_from") ? (IEffectSource)new SimpleEffectSource(SafeRead.GetString(key.Data, "override_from")) : this.GetSourceWithAdditional(upgradeDef);
										var effect = this.AddTargetEffect(effectDef, singleTarget.TargetMonster, sourceObj, useOwner, amount, !key.Data.ContainsKey("override_from"));
										if (effect != null && key.Data.ContainsKey("override_from"))
										{
											effect.OverrideOwnerName(SafeRead.GetString(key.Data, "override_from"));
										}
									}
								}
							}
						}
					}

					this.tmpMonstersForHitEffects.Clear();
				}

				this.tmpMonsterHitEffects.Clear();
				this.tmpMonsterHitEffectSources.Clear();
			}
		}

		private struct AttackEffectInfo
		{
			public Int32 Index;
			public AttackDef.AttackFrameSequence Seq;
		}

		/// <summary>
		/// one_per_hero sets a limit of 1, and limit_per_hero, when present, replaces it. The check
		/// counts the monster's effects under the same original key whose source is the same first
		/// attack ID and the same hero def ID. For example, a limit of 2 with 2 such effects
		/// already present refuses the new one.
		/// </summary>
		private Boolean ShouldApplyAttackEffect(EffectDef effectDef, Monster targetMonster, IEffectOwner target)
		{
			// one per hero implemented as a limit per hero of 1
			int? limitPerHero = null;
			if (effectDef.BaseEffectKeyParams.Data.ContainsKey("one_per_hero") && SafeRead.Bool(effectDef.BaseEffectKeyParams.Data, "one_per_hero"))
			{
				limitPerHero = 1;
			}

			if (effectDef.BaseEffectKeyParams.Data.ContainsKey("limit_per_hero"))
			{
				limitPerHero = SafeRead.Int(effectDef.BaseEffectKeyParams.Data, "limit_per_hero");
			}

			if (limitPerHero != null)
			{
				var currentNum = 0;
				foreach (var key in targetMonster.EffectKeys.GetEffectsByKey(effectDef.BaseEffectKeyParams.OriginalEffectKey))
				{
					var attackDef = key.Source.GetThisAs<AttackDef>();
					var hero = key.Source.GetThisAs<Hero>();
					if (attackDef != null && attackDef.ID == this.originalAttackDef.ID && hero != null && hero.Def.ID == this.hero.Def.ID)
					{
						currentNum += 1;
					}
				}
				if (currentNum >= limitPerHero.Value)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns null when the per-hero limit refuses the effect. A given amount replaces the
		/// base key amount before setup.
		/// </summary>
		private Effect AddTargetEffect(EffectDef effectDef, Monster targetMonster, IEffectSource effectSource, IEffectOwner target, Double? amount = null, Boolean setOwner = true)
		{
			if (!this.ShouldApplyAttackEffect(effectDef, targetMonster, target))
			{
				return null;
			}

			var keyEffect = new Effect(this.controller, effectSource, effectDef, target);
			if (amount != null)
			{
				keyEffect.BaseEffectKey.Amount = amount.Value;
			}
			this.SetupTargetEffect(keyEffect, setOwner);

			return keyEffect;
		}

		/// <summary>
		/// The effect does not need an active owner, takes the hero as owner when setOwner is true,
		/// is removed when it finishes, and is applied only if its requirements pass.
		/// </summary>
		private void SetupTargetEffect(Effect effect, Boolean setOwner)
		{
			effect.RequiresActiveOwner = false;
			if (setOwner)
			{
				effect.Owner = this.hero;
			}
			effect.RemoveOnFinish();
			effect.CheckRequirementsAndApply();
		}

		/// <summary>
		/// Starts at one from GetNewAttack; any other holder pairs KeepInUse with FinishedUse. A
		/// call made when the count is already zero is ignored.
		/// </summary>
		private int refCount;
		public void KeepInUse()
		{
			++this.refCount;
		}
		public void FinishedUse()
		{
			if (this.refCount > 0)
			{
				--this.refCount;
				if (this.refCount == 0)
				{
					this.hero = null;
					this.attackDef = null;
					this.stunnedMonsters.Clear();
					this.hitMonsters.Clear();
					this.killedMonsters.Clear();
					pool.ReturnObject(this);
					this.haveAppliedFeatureToMonster.Clear();
					this.alreadyCheckedEffects.Clear();
				}
			}
		}

		/// <summary>
		/// Forwards each finished frame sequence, together with this instance, to whatever handler
		/// is attached.
		/// </summary>
		public void AnimationSequenceFinished(AttackDef.AttackFrameSequence frameSequence)
		{
			if (this.OnAnimationSequenceFinished != null)
			{
				this.OnAnimationSequenceFinished(this, frameSequence);
			}
		}
	}
}
