/*
 * Drives one enemy on the game screen, from spawn to death. Activate loads a MonsterDef, resets
 * per-life state, wires effect callbacks and starts the spawn transition. Update then runs every
 * frame: it moves the monster along its path, picks formation slots to attack, runs melee or
 * ranged attacks and ticks damage over time. Damage arrives through DamageMonster or KillMonster
 * and ends in Killed, which either ends the life or starts an undead respawn timer. Deactivate
 * unsubscribes handlers and returns pooled graphics before the instance is activated again. Static
 * pools, caches and timer groups are shared by every monster.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameChanges.GameRules;
using CrusadersGame.GameScreen.Background;
using CrusadersGame.GameScreen.VisualEffects;
using CrusadersGame.GameUtils;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Display.LiveEffects;
using UnityGameEngine.Utilities;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Rect = UnityEngine.Rect;
using SafeRead = UnityGameEngine.Utilities.SafeRead;
using Utils = UnityGameEngine.Utilities.Utils;
using Vector2 = UnityEngine.Vector2;

#endregion

namespace CrusadersGame.GameScreen
{
    /// <summary>
    /// Activate resets every per-life field, so the same instance can be activated again after
    /// Deactivate. Many members assume Activate has run, because parentArea, monsterDef and
    /// targetReference are only set there.
    /// </summary>
    public class Monster : Drawable, IEffectSource, IEffectOwner, CrusadersGame.GameUtils.ISource<AttackDef>, ICrusadersObject
    {
        /// <summary>
        /// Raised at the end of Killed with the killing blow, an optional death graphic id and a
        /// flag. The flag is false when an undead respawn timer follows instead of a real death.
        /// </summary>
        public Action<Monster, LastHitInfo, int?, bool> OnKilled;
        public Action<Monster> OnClicked;
        /// <summary>
        /// Raised at most once per life, from DoneTransitioning, when the spawn phase ends.
        /// </summary>
        public Action<Monster> OnDoneTransitioning;

        /// <summary>
        /// Set true by Activate and false by Deactivate or by a real death in Killed. While it is
        /// false, Update only keeps a running pushback moving and DamageMonster ignores hits.
        /// </summary>
        private bool active;
        public bool Active { get { return active; } }
        /// <summary>
        /// Holds a two-node path from the current position to the walk target. SetTarget rebuilds
        /// it, and Complete reports that the monster has arrived. It stays empty for static
        /// monsters.
        /// </summary>
        private Path movePath = new Path();
        public bool MovePathComplete  { get { return movePath.Complete; } }
        private MonsterDef monsterDef;
        public MonsterDef MonsterDef { get { return monsterDef; } }
        /// <summary>
        /// When set by SetTarget, this speed replaces the def speed and baseSpeedMultiplier in
        /// GetCurrentSpeed. PushBack passes 800 here, and each normal SetTarget call passes null,
        /// which restores the normal speed.
        /// </summary>
        private float? tempMoveSpeed;
        private MonsterHealthBar healthBar = new MonsterHealthBar("HealthBarBG");
        private MonsterTagDisplay tagDisplay = new MonsterTagDisplay();
        /// <summary>
        /// Armor chunks, used only by ArmorBased monsters. armorTotal comes from the health
        /// multiplier, and armorLeft drops by at most one chunk per DamageMonster call.
        /// </summary>
        private int armorTotal;
        private int armorLeft;

        /// <summary>
        /// Set to MaxHealth by SetAliveInfo and to -1 by Killed and KillMonster. Several checks
        /// rely on the gap between 0 and -1: the "health &lt; 0" guards only trip after an actual
        /// kill.
        /// </summary>
        private double health;
        /// <summary>
        /// Reports false during the "hit" animation, because UpdateMovement skips normal path
        /// movement then.
        /// </summary>
        public bool IsMoving
        {
            get { return movePath != null && !movePath.Complete && currentAnimationName != "hit"; }
        }
        public double Health { get { return health; } }
        public bool IsAlive { get { return !isKilled; } }
        /// <summary>
        /// A dead monster whose undead respawn timer is running still counts as available, so
        /// effects can keep targeting it between lives.
        /// </summary>
        public bool AvailableForEffects { get { return IsAlive || undeadTimer != null && undeadTimer.Active; } }
        private bool isKilled;
        private Drawable monsterGraphic = new Drawable();
        public Drawable MonsterGraphic { get { return monsterGraphic; } }

        /// <summary>
        /// Extra graphic layers from the def. They are parented to the CharacterLayer rather than
        /// to this drawable, so Update copies the monster's Z into each one every frame.
        /// </summary>
        private Dictionary<MonsterDef.AdditionalLayer, MonsterAdditionalGraphicLayer> additionalLayers;

        private Area parentArea;
        public Area ParentArea { get { return parentArea; } }

        private AttackTargetsHandler currentAttackTargets;

        public IEnumerable<FormationSlot> CurrentAttackTargets { get { return currentAttackTargets.Targets; } }
        private bool isInRangeOfAttackTarget;
        public bool IsInRangeOfAttackTarget { get { return isInRangeOfAttackTarget; } }
        private bool atMinRangedDistance;
        public bool AtMinRangedDistance { get { return atMinRangedDistance; } }

        private bool transitioning;
        public bool Transitioning { get { return transitioning; } }

        private int spawnX;
        public int SpawnX { get { return spawnX; } }
        private int spawnY;
        public int SpawnY { get { return spawnY; } }
        private bool clickDamageOnly;
        public bool ClickDamageOnly { get { return clickDamageOnly; } }
        private bool invisible;
        private bool indestructible;
        public bool Indestructible { get { return indestructible; } }
        /// <summary>
        /// Three states: null when the def has no WaitForMonsterDeath; true until the named monster
        /// dies; false after that. While it is true the monster is not Attackable, never starts an
        /// attack and its cooldown does not tick.
        /// </summary>
        private bool? waitingMonsterKilled;
        public bool? WaitingMonsterKilled { get { return waitingMonsterKilled; } }
        /// <summary>
        /// The highest "order" accepted so far by CheckEventOrder. Activate and Deactivate reset it
        /// to -1, so any order of 0 or more passes first.
        /// </summary>
        private int eventOrder = -1;

        /// <summary>
        /// Actions without an "order" key always pass. Otherwise an action passes only if its order
        /// is above eventOrder, or if it sets allow_out_of_order. For example, with eventOrder 2,
        /// order 2 fails and order 3 passes; with updateIfAllowed, order 3 then sets eventOrder to
        /// 3.
        /// </summary>
        private bool CheckEventOrder(Dictionary<string, object> action, bool updateIfAllowed)
        {
            if (!action.ContainsKey("order")) return true;
            int order = SafeRead.Int(action, "order");
            bool pass = order > eventOrder || (action.ContainsKey("allow_out_of_order") && SafeRead.Bool(action, "allow_out_of_order"));
            if (pass && updateIfAllowed)
            {
                // Math.Max keeps eventOrder from moving backwards when a lower order passes
                // through allow_out_of_order.
                eventOrder = Math.Max(eventOrder, order);
            }
            return pass;
        }

        /// <summary>
        /// Only a pending WaitForMonsterDeath makes the monster unattackable. A null value counts
        /// as attackable.
        /// </summary>
        public bool Attackable { get { return !(waitingMonsterKilled ?? false); } }

        /// <summary>
        /// Activate sets this collection's Parent to the area's effect keys. Queries that use
        /// IncludeParents therefore also see area-wide keys.
        /// </summary>
        private EffectKeyCollection effects;
        public EffectKeyCollection EffectKeys { get { return effects; } }
        /// <summary>
        /// True when a start-only property (click-damage-only, invisible or indestructible) has no
        /// removal timer. Such a property is dropped by CancelAtStartOnlyProperties on the first
        /// damage, or half a second after the first melee swing starts.
        /// </summary>
        private bool hasCancelableEffects;
        private SimpleTimer cancelEffectsTimer;

        private MonsterTarget targetReference;
        public MonsterTarget MonsterTarget { get { return targetReference; } }
        /// <summary>
        /// Static monsters do not walk. SetTarget leaves their path empty, "walk" becomes "idle",
        /// and UpdateMovement only scrolls them with the background when StaticPosition is null.
        /// </summary>
        public bool IsStaticMonster { get; private set; }
        public Vector2? StaticPosition { get; private set; }

        /// <summary>
        /// Both setters write through to monsterDef rather than to this instance.
        /// </summary>
        public Rect Footprint { get { return monsterDef.Footprint; } set { monsterDef.Footprint = value; } }
        public bool Passable { get { return monsterDef.Passable; } set { monsterDef.Passable = value; } }

        /// <summary>
        /// Converts pos into coordinates relative to the monster's X,Y before testing the footprint
        /// rect. For example, a monster at (500,300) tests pos (520,310) as (20,10). UpdateMovement
        /// uses this to stop monsters behind a non-passable one.
        /// </summary>
        public bool InFootprint(Vector2 pos)
        {
            Vector2 localPos = new Vector2(pos.x - X, pos.y - Y);
            return Footprint.Contains(localPos);
        }

        /// <summary>
        /// Runs once per instance, unlike Activate. On mouse enter and exit the tag fades, and the
        /// health bar and tag move to the parent so they draw above other monsters.
        /// </summary>
        public Monster(CrusadersGameController controller)
        {
            currentAttackTargets = new AttackTargetsHandler(this);
            this.controller = controller;
            effects = new EffectKeyCollection(controller.ActiveCampaignData, this);
            SetGameObjectName("Monster Container");
            monsterGraphic.SetGameObjectName("Monster Graphic");
            // Every completed graphic animation goes through CurrentAnimationCompleted, which
            // chooses the next animation.
            monsterGraphic.AnimationCompleted += CurrentAnimationCompleted;
            monsterGraphic.UseSkeletalScaleXFakeFlip = true;
            monsterGraphic.Events.MouseEnter += (e) => FadeTag(true);
            monsterGraphic.Events.MouseExit += (e) => FadeTag(false);
            monsterGraphic.Events.MouseEnter += (e) => BringToFront(true);
            monsterGraphic.Events.MouseExit += (e) => BringToFront(false);
        }

        /// <summary>
        /// Both offsets are rerolled on each Activate so grouped monsters spread out. The ranged
        /// offset, -75 to 75, is added to GetMinRangedX. The melee offset, within
        /// ±RandomMeleeOffsetRange, shifts both the approach point and the in-range test.
        /// </summary>
        public int RandomRangedOffset;
        public int RandomMeleeOffset;
        public static int RandomMeleeOffsetRange = 20;
        /// <summary>
        /// Counts hits since activation. Above StunsAllowed (25), a hit no longer interrupts
        /// shooting, and the monster creeps along its path during the hit animation.
        /// </summary>
        private int HitCount;
        private bool hasAlreadySwitchedToStatic;

        private List<Pair<MonsterEffect, Effect>> monsterEffects;

        private bool isFarthestMonster;

        /// <summary>
        /// Recomputes speed only when the value actually changes.
        /// </summary>
        public bool IsFarthestMonster
        {
            get { return isFarthestMonster; }
            set
            {
                if (value != isFarthestMonster)
                {
                    isFarthestMonster = value;
                    UpdateBaseMoveSpeed();
                }
            }
        }

        /// <summary>
        /// -1 mirrors the graphic horizontally. SetGraphicScale applies the sign to ScaleX only, so
        /// monsterScale stays positive.
        /// </summary>
        private float mirrorScale = -1;
        private int StunsAllowed = 25;
        private double attackTimerMultiplier = 1;
        private double baseSpeedMultiplier = 1;

        /// <summary>
        /// The result is stored in baseSpeedMultiplier and used by GetCurrentSpeed. The
        /// farthest-monster key adds a percentage: -30 gives 1 + (-30/100) = 0.7. The
        /// monster_speed_mod chain is then applied on top.
        /// </summary>
        public void UpdateBaseMoveSpeed()
        {
            baseSpeedMultiplier = 1;
            if (isFarthestMonster)
            {
                // This reads parentArea.GameController, so it only works after Activate has set
                // parentArea.
                baseSpeedMultiplier *= 1d + effects.GetEffectKeyValue("farthest_monster_move_speed_reduce", null, 0,
                    EffectKeyCombineMode.Additive, new EffectKeyQueryParams(parentArea.GameController)) / 100.0;

                // The slowed overlay is only added here for an actual slowdown. A farthest monster
                // with a multiplier of 1 or more neither adds nor removes it.
                if (baseSpeedMultiplier < 1)
                {
                    ShowSlowedAnimation();
                }
            }
            else
            {
                HideSlowedAnimation();
            }
            baseSpeedMultiplier = effects.GetEffectChainValue("monster_speed_mod", baseSpeedMultiplier, new EffectKeyQueryParams(controller));
        }

        /// <summary>
        /// Counts nested pauses. Stun and outside callers each add one, and Update skips all logic
        /// except pushback movement while it is above zero.
        /// </summary>
        protected int pauseCount;

        public int PauseCount { get { return pauseCount; } }

        /// <summary>
        /// Only the first pause stops the animation; later calls just deepen the count.
        /// </summary>
        public void Pause()
        {
            pauseCount++;
            if (pauseCount == 1)
            {
                StopAnimation();
            }
        }

        /// <summary>
        /// Extra Resume calls at zero are ignored. The animation restarts only when the last pause
        /// is released.
        /// </summary>
        public void Resume()
        {
            if (pauseCount > 0)
            {
                pauseCount--;
                if (pauseCount == 0)
                {
                    ResumeAnimation();
                }
            }
        }

        public bool Paused { get { return pauseCount > 0; } }

        #region Graphic Stuff

        private CrusadersGameController controller;
        VisualEffects.ParticleSystem particles;

        /// <summary>
        /// Tint keyframes for the dust particles, in lifetime order: sandy, pale, then white.
        /// </summary>
        private Color[] dustColors = new Color[]
        {
            new Color(0.8f, 0.68f, 0.58f),
            new Color(1f, 0.9f, 0.8f),
            new Color(1f, 1f, 1f)
        };

        /// <summary>
        /// The particle system is built once and kept. Each call reattaches its particle layer to
        /// the area's monster layer and reactivates it. SetAnimation deactivates it for every
        /// animation except "walk".
        /// </summary>
        public void AddParticles()
        {
            if (particles == null)
            {
                particles = new VisualEffects.ParticleSystem();
                particles.SetParticleGraphic("circle_16");
                particles.SpawnRate = 25;
                particles.SpawnShape = VisualEffects.ParticleSystem.GetRadiusSpawnShape(10, 1f, 1f);
                particles.InitialVelocity = new Vector2(-10, -25);
                particles.VelocityJitter = new Vector2(10, 10);
                particles.TimeToLive = 0.85f;
                // Each keyframe is a value paired with a lifetime fraction from 0 to 1: scale
                // grows from 0.1 to 1 by a quarter of the lifetime and to 2 at the end.
                particles.ScaleLerp.Add(new Vector2(0.1f, 0.1f), 0);
                particles.ScaleLerp.Add(new Vector2(1, 1), 0.25f);
                particles.ScaleLerp.Add(new Vector2(2, 2), 1);
                // Alpha starts at 0, peaks at 0.075 at 15% of the lifetime, then fades back to 0.
                particles.AlphaLerp.Add(0, 0);
                particles.AlphaLerp.Add(0.075f, 0.15f);
                particles.AlphaLerp.Add(0, 1f);
                particles.TintLerp.Add(dustColors[0], 0);
                particles.TintLerp.Add(dustColors[1], 0.25f);
                particles.TintLerp.Add(dustColors[2], 1);
                particles.RemoveDrawablesWhenDone = false;
                particles.Y = 0;
            }

            // The particle layer goes on the area's monster layer, not on this drawable, while the
            // system itself is added as a child.
            parentArea.GetMonsterLayer().addChild(particles.ParticleLayer);
            addChild(particles);
            particles.Activate(0);
        }

        #endregion

        #region Clicking Stuff

        /// <summary>
        /// The graphic's local bounds converted to global screen coordinates.
        /// </summary>
        public Rect ClickRect
        {
            get { return LocalRectToGlobal(monsterGraphic.GetBounds(), RectCoordsInput.Normal, RectCoordsOutput.Normal); }
        }

        /// <summary>
        /// Ignored while the game controller is paused; the clicked drawable argument is not used.
        /// </summary>
        public void MonsterClicked(Drawable e)
        {
            if (controller.Paused)
                return;

            if (OnClicked != null)
            {
                OnClicked(this);
            }
        }

        #endregion

        #region Effects

        /// <summary>
        /// bossPowerMultiplier is the running growth factor shown in the boss popup. bossPowerScale
        /// multiplies the def scale in CalculateMonsterScale and grows 1% per power boost.
        /// SetAliveInfo resets both to 1.
        /// </summary>
        protected float bossPowerMultiplier = 1;
        protected float bossPowerScale = 1;

        private bool killingBlowHit;
        private SimpleTween pushBack = new SimpleTween();
        private SimpleTween scaleTween = new SimpleTween();
        private SimpleTween wobbleWalkTween = new SimpleTween();
        private FlashEffect flashEffect = new FlashEffect();
        private Dictionary<MonsterDef.AdditionalLayer, FlashEffect> additionalLayerFlashes;
        private QueuedDamageHelper queuedDamageHelper = new QueuedDamageHelper();

        /// <summary>
        /// A visual hit reaction only; health is not changed here. damage only predicts whether
        /// this hit is lethal. Indestructible monsters show no reaction at all.
        /// </summary>
        public void DoMonsterHitEffect(double damage = 0)
        {
            if (indestructible)
                return;

            scaleTween.Stop();
            HitCount++;
            // The tween goes from 1 to 1, so the scale stays unchanged. It works as a 0.1 s delay
            // whose OnFinish runs MonsterHitEffectScaleFinished.
            scaleTween.Init(
            delegate(float t) { SetGraphicScale(monsterScale * t); },
            SimpleTween.EaseLinear, 1, 1, .1f, false);
            scaleTween.OnFinish = MonsterHitEffectScaleFinished;

            // For example, health 50 and damage 60 give 50 - 60 = -10, so the hit counts as
            // lethal.
            bool killingHit = (health - damage <= 0);
            if (monsterDef.HitStuns)
            {
                // A melee monster in mid-swing keeps swinging unless the hit is lethal. Ranged
                // monsters always switch, but SetAnimation may refuse the switch while projectiles
                // are pending.
                if (!Attacking || killingHit || monsterDef.IsRanged)
                {
                    SetAnimation("hit");
                }
            }
            FlashMonster();

            // killingBlowHit limits the pushback, blood splatter and extra bleeds to once per
            // life; SetAliveInfo clears it.
            if (killingHit && !killingBlowHit)
            {
                if (!IsStaticMonster)
                {
                    // Slides the monster 20 px right over 0.1 s. MonsterHitEffectScaleFinished
                    // stops it when the hit delay ends.
                    pushBack.Init(delegate(float t) { X = t; }, SimpleTween.QuadEaseOut, X, X + 20, .1f, false);
                }
                parentArea.AddBloodSplatter((int)X + 60, (int)Y);
                Bleed();
                Bleed();
                killingBlowHit = true;
            }
            Bleed();
        }

        public bool Attacking { get { return (currentAnimationName == "attack" || currentAnimationName == "shoot"); } }

        static ObjectPool<Drawable> bloodPool = new ObjectPool<Drawable>();

        /// <summary>
        /// The blood drawable is added to the parent, not to this monster, so it stays where it
        /// spawned while the monster moves on. It removes itself and returns to the pool when its
        /// animation ends. Nothing is spawned when the monster is off the display list or blood is
        /// disabled.
        /// </summary>
        public void Bleed()
        {
            if (parent == null || UserOptions.DisableBlood)
                return;

            // One of these four graphic ids is picked at random, with an index drawn between 0 and
            // Length - 1.
            int[] bloodIDs = new int[] { 434, 435, 436, 437 };

            Drawable blood = bloodPool.GetNextObject();
            blood.LoadFromGraphicID(bloodIDs[Utils.GetRandom(0, bloodIDs.Length - 1)]);
            blood.gotoAndPlay(0, Drawable.PlayMode.Forwards);
            blood.StopAtEnd = true;
            blood.AnimationCompleted = (blood1) =>
                {
                    blood1.Parent.removeChild(blood1);
                    bloodPool.ReturnObject(blood1);
                };
            // The blood is placed 50 px right of the monster and 60 to 80 px above its Y.
            parent.addChild(blood);
            blood.Y = Y + Utils.GetRandom(-80, -60);
            blood.X = X + 50;
        }

        /// <summary>
        /// DamageMonster defers Killed while the "hit" animation plays. This callback applies that
        /// pending death once the hit delay ends, then restores the normal scale.
        /// </summary>
        public void MonsterHitEffectScaleFinished()
        {
            pushBack.Stop();
            if (health <= 0)
                Killed(lastAttackedByHero);
            SetGraphicScale();
        }

        #region Wobble walk code

        /// <summary>
        /// Rocks the graphic by ±5 degrees along one sine period every 0.3 s, rescheduling itself
        /// until the animation is no longer "walk". SetAnimation uses it for walk graphics with a
        /// single frame.
        /// </summary>
        public void WobbleWalk()
        {
            if (wobbleWalkTween.Active)
                return;

            if (currentAnimationName != "walk")
                return;
            // t runs from 0 to 2π, so the rotation starts and ends at 0.
            wobbleWalkTween
                .Init(t => monsterGraphic.rotation = (float)Math.Sin(t) * 5, SimpleTween.EaseLinear, 0, (float)Math.PI * 2, .3f, false);
            wobbleWalkTween.OnFinish = () => WobbleWalk();
        }

        #endregion

        #region Flash Stuff

        /// <summary>
        /// Adds the shared flash effect to the main graphic, and a pooled flash to each extra layer
        /// that is not already flashing. A 0.05 s timer on the static group then calls
        /// FlashComplete.
        /// </summary>
        public void FlashMonster()
        {
            if (UserOptions.DisableFlashingEffects)
                return;

            monsterGraphic.AddLiveEffect(flashEffect);

            // The additionalLayerFlashes dictionary prevents a second flash on the same layer when
            // hits arrive within the flash window.
            if (additionalLayers != null)
            {
                if (additionalLayerFlashes == null)
                    additionalLayerFlashes = new Dictionary<MonsterDef.AdditionalLayer, FlashEffect>();

                foreach (var layer in additionalLayers.Keys)
                {
                    if (!additionalLayerFlashes.ContainsKey(layer))
                    {
                        var flash = additionalFlashPool.GetNextObject();
                        additionalLayers[layer].AddLiveEffect(flash);
                        additionalLayerFlashes.Add(layer, flash);
                    }
                }
            }

            // Each call queues its own completion timer. The first timer to fire clears every
            // flash.
            flashTimers.AddNew(.05f, FlashComplete);
        }

        /// <summary>
        /// Static pools and timer groups shared by all monster instances.
        /// </summary>
        private static TimerGroup flashTimers = new TimerGroup();
        private static TimerGroup customDamageDelayTimers = new TimerGroup();
        private static ObjectPool<FlashEffect> additionalFlashPool = new ObjectPool<FlashEffect>();
        private static ObjectPool<MonsterAdditionalGraphicLayer> additionalLayerPool = new ObjectPool<MonsterAdditionalGraphicLayer>();
        private static ObjectPool<PopText> missedTextPool = new ObjectPool<PopText>();
        private static ObjectPool<MeleeHit> meleeHitPool = new ObjectPool<MeleeHit>();

        /// <summary>
        /// Every pooled flash is returned, even when its layer is gone, for example after
        /// Deactivate has cleared additionalLayers.
        /// </summary>
        protected void FlashComplete()
        {
            monsterGraphic.RemoveLiveEffect(flashEffect);
            if (additionalLayerFlashes != null && additionalLayers != null)
            {
                foreach (var layer in additionalLayerFlashes.Keys)
                {
                    if (additionalLayers.ContainsKey(layer))
                    {
                        additionalLayers[layer].RemoveLiveEffect(additionalLayerFlashes[layer]);
                    }
                    // The flash goes back to the pool whether or not the layer still existed to
                    // remove it from.
                    additionalFlashPool.ReturnObject(additionalLayerFlashes[layer]);
                }
                additionalLayerFlashes.Clear();
            }
        }

        public void HitEffectComplete(Drawable monsterGraphic)
        {
        }

        #endregion

        /// <summary>
        /// Formats the number with big-number notation, then defers to the string overload.
        /// </summary>
        public void PopCustomDamageText(double dmg, Color color, int? customGraphicId, float delay = 0)
        {
            PopCustomDamageText(Utils.FormatBigNumber(dmg, true), color, customGraphicId, delay);
        }

        /// <summary>
        /// A positive delay reschedules this method with no delay on the static timer group. The
        /// text's Z is set just above the monster's Y so it sorts in front of it.
        /// </summary>
        public void PopCustomDamageText(string dmg, Color color, int? customGraphicId, float delay = 0)
        {
            if (delay <= 0)
            {
                DamageText dmgText = parentArea.damageTextPool.GetNextObject();
                dmgText.Play(dmg, color, (int)X, (int)Y,
                    () => DamageTextComplete(dmgText), controller.GameScreen.CharacterLayer, this, customGraphicId);
                // Z is set after Play, so it overrides whatever depth Play assigned.
                dmgText.Clip.Z = Y + 1;
            }
            else
            {
                // The delayed call omits the delay argument, so the nested call takes the
                // immediate branch.
                customDamageDelayTimers.AddNew(delay, () => PopCustomDamageText(dmg, color, customGraphicId));
            }
        }

        private bool lastAttackMissed;
        private Dictionary<Hero, int> lastAttackIdEffectOnHero;

        private DamageText clickDamageText;
        private DamageText heroDamageText;

        /// <summary>
        /// Keeps at most one live text for click damage and one for all other damage. While a text
        /// is showing, further hits add to its number instead of spawning a new popup. The
        /// completion callback returns the text to the pool and clears the field, so the next hit
        /// starts a fresh text.
        /// </summary>
        public void PopDamageText(double dmg, MonsterDamageCategory dmgType)
        {
            switch (dmgType)
            {
                case MonsterDamageCategory.Click:
                    // For example, three clicks of 10 within one text's lifetime show a single
                    // popup that accumulates to 30.
                    if (clickDamageText == null)
                    {
                        clickDamageText = parentArea.damageTextPool.GetNextObject();
                        clickDamageText.Play(dmg, Color.red, (int)X, (int)Y, () =>
                        {
                            DamageTextComplete(clickDamageText);
                            clickDamageText = null;
                        }, parent, this);
                        clickDamageText.Clip.Z = Y + 1;
                    }
                    else
                    {
                        clickDamageText.AddDamage(dmg);
                    }
                    break;
                // DPS, Other and any other category share heroDamageText.
                case MonsterDamageCategory.DPS:
                case MonsterDamageCategory.Other:
                default:
                    if (heroDamageText == null)
                    {
                        heroDamageText = parentArea.damageTextPool.GetNextObject();
                        heroDamageText.Play(dmg, Color.red, (int)X, (int)Y, () =>
                        {
                            DamageTextComplete(heroDamageText);
                            heroDamageText = null;
                        }, parent, this);
                        heroDamageText.Clip.Z = Y + 1;
                    }
                    else
                    {
                        heroDamageText.AddDamage(dmg);
                    }
                    break;
            }
        }

        public void DamageTextComplete(DamageText damageText)
        {
            parentArea.damageTextPool.ReturnObject(damageText);
        }

        #endregion

        #region Setup + Live + Destruct

        /// <summary>
        /// Accumulates only while the monster is active, unpaused, alive and above zero health;
        /// Activate resets it.
        /// </summary>
        private float timeAlive;
        private SimpleTimer removeInvisibleTimer;
        private SimpleTimer removeIndestructibleTimer;
        public float TimeAlive
        {
            get { return timeAlive; }
        }

        private MonsterGenerator monsterGenerator;
        public MonsterGenerator MonsterGenerator
        {
            get { return monsterGenerator; }
        }

        public float ZOffset;
        private float healthBarRandomOffset;

        /// <summary>
        /// An in-memory cache of monster graphics, shared by all monsters and ordered oldest first,
        /// capped at MAX_LOADED_MONSTERS. See CacheAndUnloadOldGraphics.
        /// </summary>
        protected const int MAX_LOADED_MONSTERS = 8;
        protected static Dictionary<int, int> MonsterGraphicIndexes = new Dictionary<int, int>();
        protected static LinkedList<GraphicDef> MonsterGraphics = new LinkedList<GraphicDef>();

        /// <summary>
        /// Prepares this instance for a new life, in order: def and position, special handlers,
        /// start-only flags and their timers, graphic, health bar, event subscriptions, then
        /// StartLive. Several handlers are added with +=, and Deactivate removes them. Without a
        /// Deactivate between two activations they would be subscribed twice.
        /// </summary>
        public void Activate(Area parentArea, MonsterGenerator monsterGenerator, MonsterDef monsterDef, int spawnX, int spawnY)
        {
            ZOffset = 0;
            OnDeactivate = null;
            this.parentArea = parentArea;
            this.monsterGenerator = monsterGenerator;
            this.monsterDef = monsterDef;
            // StartClickDamageOnly is cleared by CancelAtStartOnlyProperties, while
            // ClickDamageOnly lasts for the whole life.
            clickDamageOnly = monsterDef.ClickDamageOnly || monsterDef.StartClickDamageOnly;
            invisible = monsterDef.StartInvisible;
            SetPosition(spawnX, spawnY);

            hasAlreadySwitchedToStatic = false;
            IsStaticMonster = monsterDef.StaticMonster;
            StaticPosition = monsterDef.StaticPosition;

            // A special_attack_handler on the first attack frame sequence creates one shared
            // override provider per type. The provider is built through reflection with a
            // constructor that takes the controller, and its overrides are then appended to this
            // monster's chain.
            if (MonsterDef.Attack != null && MonsterDef.Attack.AnimationInfo.AttackFrameSequences.Count > 0 && (MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData
                .ContainsKey("special_attack_handler")))
            {
                var dict = SafeRead.DictStrObj(MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData,
                    "special_attack_handler");
                if (dict.ContainsKey("type"))
                {
                    string handlerType = SafeRead.GetString(dict, "type");
                    if (!handlersForOverrides.ContainsKey(handlerType))
                    {
                        if (MonsterSpecialAttackTypes.ContainsKey(handlerType))
                        {
                            // handlersForOverrides is static, so a provider is built only the
                            // first time any monster uses its type.
                            handlersForOverrides.Add(handlerType,
                                (IMonsterOverrides) MonsterSpecialAttackTypes[handlerType].GetConstructor(new [] {typeof(CrusadersGameController)})
                                .Invoke(new object[] {controller}));
                        }
                    }
                    AddSpecialOverride(handlerType);
                }
            }

            // Special abilities register an override provider the same way. They also take a
            // pooled ability handler, which StartLive activates with the def's SpecialAbility
            // data.
            if (monsterDef.SpecialAbility != null && monsterDef.SpecialAbility.ContainsKey("type"))
            {
                string type = SafeRead.GetString(monsterDef.SpecialAbility, "type");
                if (!handlersForOverrides.ContainsKey(type))
                {
                    if (MonsterSpecialAbilityTypes.ContainsKey(type))
                    {
                        handlersForOverrides.Add(type,
                            (IMonsterOverrides) MonsterSpecialAbilityTypes[type].GetConstructor(new [] {typeof(CrusadersGameController)})
                                .Invoke(new object[] {controller}));
                    }
                }
                AddSpecialOverride(type);
                // GetNewSpecialAbilityHandler returns null for a type missing from
                // MonsterSpecialAbilityTypes; Setup is called on the result directly.
                specialAbilityHandler = GetNewSpecialAbilityHandler(type);
                specialAbilityHandler.Setup(this);
            }

            indestructible = monsterDef.Indestructible || monsterDef.StartIndestructible;

            this.spawnX = spawnX;
            this.spawnY = spawnY;

            // Start-only properties without removal timers are marked for one-time cancellation.
            // For example, StartInvisible with a RemoveInvisibleTimer of 3 relies on the timer;
            // without one it is cancelled on the first damage instead.
            if (monsterDef.StartClickDamageOnly
                || (monsterDef.StartInvisible && !monsterDef.RemoveInvisibleTimer.HasValue)
                || (monsterDef.StartIndestructible && !monsterDef.RemoveIndestructibleTimer.HasValue))
            {
                hasCancelableEffects = true;
            }

            // The timer object is created lazily and reused across lives.
            if (monsterDef.StartInvisible && monsterDef.RemoveInvisibleTimer.HasValue)
            {
                if (removeInvisibleTimer == null)
                {
                    removeInvisibleTimer = new SimpleTimer();
                }
                removeInvisibleTimer.Start((float)monsterDef.RemoveInvisibleTimer.Value, RemoveInvisibility);
            }

            // This checks the combined indestructible flag, so a permanently Indestructible def
            // with a RemoveIndestructibleTimer also loses indestructibility when the timer ends.
            if (indestructible && monsterDef.RemoveIndestructibleTimer.HasValue)
            {
                if (removeIndestructibleTimer == null)
                {
                    removeIndestructibleTimer = new SimpleTimer();
                }
                removeIndestructibleTimer.Start((float)monsterDef.RemoveIndestructibleTimer.Value, RemoveIndestructibility);
            }

            // A new life starts with no accepted event orders, so BecomeStaticAt and
            // WaitForMonsterDeath orders are evaluated again.
            eventOrder = -1;

            SetGraphic();
            
            // The previous life's target reference is detached before a new one is created further
            // down.
            if (targetReference != null)
                targetReference.ClearTargetMonster();
            waitingMonsterKilled = null;

            // A pending wait blocks attacks and damage until CheckWaitingMonsterKilled sees the
            // right monster die. Deactivate unsubscribes under the same condition.
            if (monsterDef.WaitForMonsterDeath != null)
            {
                waitingMonsterKilled = true;
                controller.ActiveCampaignData.EventDispatcher.MonsterKilled += CheckWaitingMonsterKilled;
            }

            SetAliveInfo();

            // Invisible monsters have no health bar on screen; RemoveInvisibility adds it back.
            if (invisible)
            {
                removeChild(healthBar);
            }
            else
            {
                addChild(healthBar);
            }

            healTimer.Stop();
            attackTimerMultiplier = 1;
            // The spawn phase: GetCurrentSpeed uses BaseSpawnSpeed and Update picks no attack
            // target until DoneTransitioning clears this flag.
            transitioning = true;
            inPushBack = false;
            stunned = false;
            additionalMonsterScale = 1;
            backgroundMoveAccum = 0;

            // The new target shares queuedDamageHelper with this monster; SetAliveInfo has already
            // cleared the queued damage.
            targetReference = new MonsterTarget(this, queuedDamageHelper);
            targetReference.UpdatePosition();

            // Rerolled every life. See the comment on the offset fields.
            RandomRangedOffset = Utils.GetRandom(-75, 75);
            RandomMeleeOffset = Utils.GetRandom(-RandomMeleeOffsetRange, RandomMeleeOffsetRange);

            active = true;

            HideSlowedAnimation();
            RemoveOverlayGraphic(stunnedDef, false, 1);

            effects.EffectKeyAdded += CheckEffectAddedForOverlay;
            effects.EffectKeyRemoved += CheckEffectRemovedForOverlay;
            // The parent must be set before the effect callbacks fire, so that
            // FireCallbacksForAllLocalEffectKeys sees area-wide keys when it applies keys already
            // present.
            effects.Parent = controller.Area.EffectKeys;

            // Registered before the firing call, so an existing scale key resizes the monster
            // right away.
            effects.AddCallback("monster_scale_increase", MonsterScaleEffectCallback);
            effects.FireCallbacksForAllLocalEffectKeys();

            timeAlive = 0;
            if (timeAliveDebug)
            {
                UpdateTimeAlive();
            }

            // Each additional effect is both remembered locally and registered with the area, so
            // Deactivate can unregister exactly these.
            foreach (AdditionalMonsterEffects monsterEffect in monsterDef.GetOtherMonsterEffects())
            {
                otherMonsterEffects.Add(monsterEffect);
                parentArea.AddAdditionalMonsterEffects(this, monsterEffect);
            }
            // These callbacks are registered after the initial firing, so they only react to later
            // changes; StartLive computes the initial speed itself.
            effects.AddCallback("monster_speed_mod", MonsterSpeedEffectCallback);
            effects.AddCallback("monster_attack_speed_mod", MonsterAttackSpeedEffectCallback);
            effects.EffectKeyAmountChanged += EffectKeyAmountChanged;

            activeDots.Clear();

            // Recomputes scale and speed and resets the graphic offset, now that effects and alive
            // info are in place.
            StartLive();

            // Default overlays are reference-counted like any other overlay and are removed by
            // Deactivate.
            if (monsterDef.DefaultOverlays != null)
            {
                foreach (var defaultOverlay in monsterDef.DefaultOverlays)
                {
                    AddOverlayGraphic(GraphicFactory.Instance.GetGraphicDefByID(defaultOverlay.Graphic), defaultOverlay.IsBottom, defaultOverlay.Scale, defaultOverlay.XOffset, defaultOverlay.YOffset);
                }
            }

            DebugFootprint();
        }

        /// <summary>
        /// Appends this type's overrides to the tail of the singly linked NextOverrides chain. The
        /// first type becomes the head.
        /// </summary>
        private void AddSpecialOverride(string type)
        {
            var overrides = handlersForOverrides[type].GetOverrides(this, controller);
            if (specialHandlerOverrides == null)
            {
                specialHandlerOverrides = overrides;
            }
            else
            {
                var curr = specialHandlerOverrides;
                // Walks to the current tail, so earlier overrides keep their place in the chain.
                while (curr.NextOverrides != null)
                {
                    curr = curr.NextOverrides;
                }
                curr.NextOverrides = overrides;
            }
        }

        public void DebugFootprint()
        {
        }

        public void UpdateMonsterGraphicOffset(float offsetX, float offsetY)
        {
            monsterGraphic.X = offsetX;
            monsterGraphic.Y = offsetY;
        }

        /// <summary>
        /// Shared by Activate and UndeadRespawn. It stops any running undead timer, refreshes scale
        /// and speed, recenters the graphic, restarts the special ability and drops the undead
        /// overlay.
        /// </summary>
        private void StartLive()
        {
            if (undeadTimer != null)
            {
                undeadTimer.Stop();
            }

            UpdateScale();
            UpdateBaseMoveSpeed();
            UpdateMonsterGraphicOffset(0, 0);
            if (IsStaticMonster)
            {
                SetAnimation("idle");
            }

            if (specialAbilityHandler != null)
            {
                specialAbilityHandler.Activate(monsterDef.SpecialAbility);
            }

            RemoveUndeadOverlay();
        }

        /// <summary>
        /// Resets health, the health-bar layout, targets and per-life combat counters. It is called
        /// on activation and again on undead respawn.
        /// </summary>
        private void SetAliveInfo()
        {
            movePath.Clear();
            health = monsterDef.MaxHealth;

            int numHealthLines = 1;
            float? barWidth = null;
            // Bosses get a bar three times the default width on two lines. Normal-health monsters
            // with a multiplier above 30 get double width.
            if (monsterDef.Boss)
            {
                barWidth = MonsterHealthBar.DefaultBarWidth * 3;
                numHealthLines = 2;
            }
            else if (monsterDef.HealthType == MonsterDef.MonsterHealthType.Normal &&
                     (monsterDef.OverrideHealthMultiplier ?? monsterDef.HealthMultiplier) > 30)
            {
                barWidth = MonsterHealthBar.DefaultBarWidth * 2;
            }

            MonsterHealthBar.ChunkInfo chunkInfo = null;
            // Hits-based health uses a chunked bar with zero-width line separators, and two lines
            // once MaxHealth exceeds 25.
            if (monsterDef.HealthType == MonsterDef.MonsterHealthType.HitsBased)
            {
                chunkInfo = new MonsterHealthBar.ChunkInfo()
                {
                    NumChunks = null,
                    Separator = new MonsterHealthBar.ChunkSeparator()
                    {
                        ClipName = "HealthBarBGLine",
                        Width = 0,
                        MinSize = 9,
                    },
                };
                if (monsterDef.MaxHealth > 25)
                {
                    numHealthLines = 2;
                }
            }
            // Armor chunks come from the health multiplier. Totals above 25 are rounded up to an
            // even number, so 27 becomes 28 while 25 stays 25. Totals above 25 also use two lines.
            if (monsterDef.HealthType == MonsterDef.MonsterHealthType.ArmorBased)
            {
                armorTotal = (int)(monsterDef.OverrideHealthMultiplier ?? monsterDef.HealthMultiplier);
                // The rounding only applies above 25, so small odd totals keep their exact chunk
                // count.
                if (armorTotal > 25 && armorTotal % 2 == 1) armorTotal++;
                armorLeft = armorTotal;
                chunkInfo = new MonsterHealthBar.ChunkInfo()
                {
                    NumChunks = armorTotal,
                    OverlayClip = "Icon_HealthShield",
                    Separator = new MonsterHealthBar.ChunkSeparator()
                    {
                        ClipName = "HealthBarBGArmorLine",
                        Width = 6,
                        MinSize = 11,
                    },
                };
                if (armorTotal > 25)
                {
                    numHealthLines = 2;
                }
            }

            healthBar.Init(monsterDef, health, barWidth, chunkInfo, numHealthLines);
            // Only chunked bars are forced visible here; a normal bar's visibility is left to
            // MonsterHealthBar.
            if (monsterDef.HealthType != MonsterDef.MonsterHealthType.Normal)
            {
                healthBar.Show();
            }

            // A per-life vertical jitter scaled by HealthBarRangeY, so the bars of stacked
            // monsters do not overlap exactly.
            healthBarRandomOffset = (float) Utils.RandomDouble() * monsterDef.HealthBarRangeY;

            PositionHealthBar();

            // The tag starts fully transparent; FadeTag brings it in on mouse over.
            addChild(tagDisplay);
            tagDisplay.Init(monsterDef.Tags, (int)healthBar.BarWidth);
            tagDisplay.Alpha = 0;


            // Sets the walk target (-100, spawnY), left of the screen's left edge.
            SetDefaultWalkTarget();
            currentAttackTargets.Clear();
            isInRangeOfAttackTarget = false;
            atMinRangedDistance = false;
            isPowerBoosting = false;
            killingBlowHit = false;
            isKilled = false;
            if (powerBoostGraphic != null)
            {
                removeChild(powerBoostGraphic);
                powerBoostGraphic.gotoAndStop(0);
            }
            totalDamageTaken = 0;
            bossPowerScale = 1;
            bossPowerMultiplier = 1;
            HitCount = 0;
            pauseCount = 0;

            queuedDamageHelper.ClearQueuedDamage();
            if (lastAttackIdEffectOnHero != null)
                lastAttackIdEffectOnHero.Clear();
            currentAttackId = 0;
        }

        /// <summary>
        /// Centers the bar on the monster. For example, a bar width of 60 gives X = -30. With
        /// HealthBarBottomOffsetY set, Y is measured from the top of the bottom UI bar and
        /// converted to local coordinates, which is why Update repositions it every frame. During
        /// mouse over, the bar and tag are children of the parent, so the monster's own X,Y is
        /// added.
        /// </summary>
        private void PositionHealthBar()
        {
            healthBar.X = -healthBar.BarWidth * 0.5f;

            // The global point moves in local space as the monster walks, so this result goes
            // stale unless it is recomputed.
            if (monsterDef.HealthBarBottomOffsetY.HasValue)
            {
                VectorD pos = GlobalToLocal(new VectorD(0, GameSettings.ScreenHeight - controller.GameScreen.UIController.BottomBar.Height + monsterDef.HealthBarBottomOffsetY.Value));
                healthBar.Y = (float)pos.y + healthBarRandomOffset;
            }
            else
            {
                healthBar.Y = 25 + healthBarRandomOffset;
            }
            tagDisplay.X = healthBar.X;
            if (healthBar.IsBarShowing)
            {
                tagDisplay.Y = healthBar.Y + healthBar.BarHeight;
            }
            else
            {
                tagDisplay.Y = healthBar.Y;
            }

            // Mouse over moves the bar and tag into the parent's space, so the monster's position
            // must be added explicitly.
            if (isMouseOn)
            {
                healthBar.X += X;
                healthBar.Y += Y;
                tagDisplay.X += X;
                tagDisplay.Y += Y;
            }
        }

        /// <summary>
        /// Recomputes derived speeds when the amount of a key belonging to either chain changes,
        /// not only when keys are added or removed.
        /// </summary>
        private void EffectKeyAmountChanged(EffectKeyCollection collection, EffectKey effect)
        {
            if (EffectKeyCollection.EffectInChain(effect.ParentEffectKeyHandler.Def.Key, "monster_speed_mod"))
            {
                UpdateBaseMoveSpeed();
            }

            if (EffectKeyCollection.EffectInChain(effect.ParentEffectKeyHandler.Def.Key, "monster_attack_speed_mod"))
            {
                UpdateAttackTimerMult();
            }
        }

        private void MonsterSpeedEffectCallback(EffectKeyCollection.EventCallbackType type, string key,
            EffectKeyCollection collection)
        {
            UpdateBaseMoveSpeed();
        }

        private void MonsterAttackSpeedEffectCallback(EffectKeyCollection.EventCallbackType type, string key,
            EffectKeyCollection collection)
        {
            UpdateAttackTimerMult();
        }

        /// <summary>
        /// Update multiplies the cooldown drain by this value. A value of 1.5 drains the attack
        /// cooldown 50% faster.
        /// </summary>
        private void UpdateAttackTimerMult()
        {
            attackTimerMultiplier = effects.GetEffectChainValue("monster_attack_speed_mod", 1,
                new EffectKeyQueryParams(controller));
        }

        /// <summary>
        /// Loads the def graphic, records it in the shared cache and clears frame events left from
        /// a previous life. Extra layers come from a pool and are added to the CharacterLayer
        /// unless the monster is invisible. Dictionary.Add throws on a duplicate key, so
        /// additionalLayers must have been cleared by Deactivate first.
        /// </summary>
        public void SetGraphic()
        {
            monsterGraphic.LoadFromGraphicID(monsterDef.Graphic);
            // Registering the graphic may unload the oldest cached monster graphics once more than
            // MAX_LOADED_MONSTERS are tracked.
            CacheAndUnloadOldGraphics(monsterGraphic.Graphic);
            monsterGraphic.ClearFrameEvents();
            if (invisible)
            {
                removeChild(monsterGraphic);
            }
            else
            {
                addChild(monsterGraphic);
            }
            // The dictionary is kept across lives and only emptied in Deactivate.
            if (monsterDef.AdditionalLayers != null)
            {
                if (additionalLayers == null)
                {
                    additionalLayers = new Dictionary<MonsterDef.AdditionalLayer, MonsterAdditionalGraphicLayer>();
                }

                foreach (var additionalLayer in monsterDef.AdditionalLayers)
                {
                    var layer = additionalLayerPool.GetNextObject();
                    layer.Init(GraphicFactory.Instance.GetGraphicDefByID(additionalLayer.GraphicID), this);
                    additionalLayers.Add(additionalLayer, layer);
                    if (!invisible)
                    {
                        controller.GameScreen.CharacterLayer.addChild(layer);
                    }
                }
            }
            UpdateScale();
        }

        /// <summary>
        /// MonsterGraphics is ordered oldest first. MonsterGraphicIndexes stores the position each
        /// graphic had when it was last appended. A known graphic moves to the end only if its
        /// stored index is at least three places from the end. A new graphic is appended, and
        /// graphics are unloaded from the front while more than eight are tracked.
        /// </summary>
        private static void CacheAndUnloadOldGraphics(GraphicDef graphic)
        {
            if (MonsterGraphicIndexes.ContainsKey(graphic.ID))
            {
                // For example, with Count 8, a graphic stored at index 3 passes (3 <= 4) and moves
                // to index 7, while one at index 5 stays put.
                if (MonsterGraphicIndexes[graphic.ID] <= MonsterGraphics.Count - 4)
                {
                    MonsterGraphics.Remove(graphic);
                    MonsterGraphics.AddLast(graphic);
                    MonsterGraphicIndexes[graphic.ID] = MonsterGraphics.Count - 1;
                }
            }
            else
            {
                // Eviction only happens when a new graphic is added, never when an existing one is
                // refreshed.
                MonsterGraphics.AddLast(graphic);
                MonsterGraphicIndexes.Add(graphic.ID, MonsterGraphics.Count - 1);
                // The oldest entry is unloaded from GraphicFactory before its bookkeeping is
                // removed.
                while (MonsterGraphics.Count() > MAX_LOADED_MONSTERS)
                {
                    var def = MonsterGraphics.First.Value;
                    GraphicFactory.Instance.UnloadGraphicDef(def);
                    MonsterGraphics.RemoveFirst();
                    MonsterGraphicIndexes.Remove(def.ID);
                }
            }
        }

        /// <summary>
        /// monsterScale is recomputed by CalculateMonsterScale. additionalMonsterScale is an
        /// external multiplier that Activate resets to 1.
        /// </summary>
        private float monsterScale = 1;
        private float additionalMonsterScale = 1;

        /// <summary>
        /// Setting this rescales the graphic at once.
        /// </summary>
        public float AdditionalMonsterScale
        {
            get { return additionalMonsterScale; }
            set
            {
                additionalMonsterScale = value;
                UpdateScale();
            }
        }

        private void UpdateScale()
        {
            CalculateMonsterScale();
            SetGraphicScale();
        }

        /// <summary>
        /// Starts from the def scale times bossPowerScale and applies monster_scale_increase
        /// multiplicatively. The result is capped at 2 before additionalMonsterScale is applied.
        /// For example, def 1.2 and an effect factor of 2 give 2.4, capped to 2; an additional
        /// scale of 1.5 then gives 3.
        /// </summary>
        private void CalculateMonsterScale()
        {
            monsterScale = Math.Min(2, (float) effects.GetEffectKeyValue("monster_scale_increase", "size_amount",
                monsterDef.Scale * bossPowerScale, EffectKeyCombineMode.Multiplicative,
                new EffectKeyQueryParams(controller)));

            // This multiplier is applied after the cap, so it can push the final scale past 2.
            monsterScale *= additionalMonsterScale;
        }

        private void SetGraphicScale()
        {
            SetGraphicScale(monsterScale);
        }

        /// <summary>
        /// ScaleX carries the mirror sign, so a scale of 1.5 gives ScaleX -1.5 and ScaleY 1.5.
        /// </summary>
        private void SetGraphicScale(float scale)
        {
            monsterGraphic.ScaleX = scale * mirrorScale;
            monsterGraphic.ScaleY = scale;
        }

        private void MonsterScaleEffectCallback(EffectKeyCollection.EventCallbackType type, string key,
            EffectKeyCollection collection)
        {
            UpdateScale();
        }

        public void StopAnimation()
        {
            monsterGraphic.stop();
        }

        #endregion

        #region Update

        /// <summary>
        /// Reference-counted overlay drawables; see AddOverlayGraphic.
        /// </summary>
        protected List<MonsterOverlay> overlayGraphics = new List<MonsterOverlay>();

        /// <summary>
        /// The effect keys whose overlay graphic is currently shown, so the same key never adds its
        /// overlay twice.
        /// </summary>
        private HashSet<EffectKey> activeGraphicEffects;

        /// <summary>
        /// The per-frame step. It keeps the bottom-anchored bar and target position current, shows
        /// the undead countdown on the bar, and only lets pushback movement continue while paused
        /// or inactive. For a live monster it moves, acquires targets, attacks, applies DoTs and
        /// drains the cooldown. It then sorts Z and toggles the party-damage overlays.
        /// </summary>
        public void Update(float timeElapsed)
        {
            if (monsterDef.HealthBarBottomOffsetY.HasValue)
            {
                PositionHealthBar();
            }

            // Target tracking stops once health reaches zero, so other code keeps the last live
            // position.
            if (health > 0 && targetReference != null)
            {
                targetReference.UpdatePosition();
            }

            // During undead downtime the bar's health value is the seconds left on the respawn
            // timer.
            if (!IsAlive && undeadTimer != null && undeadTimer.Active)
            {
                healthBar.SetHealth(undeadTimer.TimeLeft, false);
            }

            // Pushback keeps moving so knockback still completes while the monster is stunned or
            // paused.
            if (!active || pauseCount > 0)
            {
                if (inPushBack)
                {
                    UpdateMovement(timeElapsed);
                }
                return;
            }

            if (IsAlive)
            {
                // Movement runs before targeting, so range checks in UpdateAttack use this frame's
                // position.
                UpdateMovement(timeElapsed);
                // No target is picked during the spawn transition, or while targets are already
                // held.
                if (!transitioning && !currentAttackTargets.HasTargets)
                {
                    UpdateAttackTarget();
                }
                if (currentAttackTargets.HasTargets)
                {
                    UpdateAttack(timeElapsed);
                }
                UpdateDOTS(timeElapsed);

                if (health > 0)
                {
                    timeAlive += timeElapsed;
                    if (timeAliveDebug)
                    {
                        UpdateTimeAlive();
                    }
                    // The cooldown is frozen while the monster waits for another monster's death.
                    if (MonsterDef.Attack != null && !(waitingMonsterKilled ?? false))
                    {
                        MonsterDef.Attack.CooldownTimer -= timeElapsed * (float) attackTimerMultiplier;
                    }
                }
            }

            // Larger Y draws in front; ZOffset lets callers nudge the sort order.
            Z = Y + ZOffset;
            if (additionalLayers != null)
            {
                foreach (var layer in additionalLayers.Keys)
                {
                    additionalLayers[layer].Z = Y + ZOffset + layer.ZOffset;
                }
            }

            // Overlays for increase_monster_damage_percent_to_party follow the key's computed
            // amount each frame: shown while it is non-zero and hidden when it drops to zero.
            // CheckEffectAddedForOverlay skips this key, so this loop is the only place its
            // overlay changes.
            var queryParams =new EffectKeyQueryParams(controller);
            foreach (EffectKey effectKey in effects.GetEffectsByKey("increase_monster_damage_percent_to_party", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
            {
                if (effectKey.Data.ContainsKey("active_graphic_id"))
                {
                    var result = effectKey.GetComputedAmount("amount", queryParams, this);
                    if (result != 0)
                    {
                        if (activeGraphicEffects == null || !activeGraphicEffects.Contains(effectKey))
                        {
                            if (activeGraphicEffects == null)
                            {
                                activeGraphicEffects = new HashSet<EffectKey>();
                            }
                            activeGraphicEffects.Add(effectKey);
                            AddEffectOverlay(effectKey);
                        }
                    }
                    // Only keys whose overlay is tracked are removed, so a key that never showed
                    // its overlay does not lower another overlay's count.
                    if (result == 0 && activeGraphicEffects != null && activeGraphicEffects.Contains(effectKey))
                    {
                        activeGraphicEffects.Remove(effectKey);
                        RemoveEffectOverlay(effectKey);
                    }
                }
            }
        }

        #region DOTs

        /// <summary>
        /// activeDots holds per-hit damage over time. tmpDotEffects is a reusable buffer that is
        /// filled and cleared in each UpdateDOTS call.
        /// </summary>
        private List<DamageOverTime> activeDots = new List<DamageOverTime>();
        private List<EffectKey> tmpDotEffects = new List<EffectKey>();

        /// <summary>
        /// Wraps the hit data in a DamageOverTime, which spreads dmg evenly over the DoT duration.
        /// </summary>
        public void AddDot(AttackDef.DamageOverTimeData doTData, HeroAttackInstance.AttackSource source, double dmg)
        {
            activeDots.Add(new DamageOverTime(doTData, source, dmg));
        }

        /// <summary>
        /// Applies two kinds of DoT damage: hero DoT instances, and damage_over_time effect keys
        /// that deal their amount per second times timeElapsed. For example, a key of 100 over a
        /// 0.016 s frame deals 1.6. DamageMonster returns true on the killing blow, which raises
        /// the DoT-kill event.
        /// </summary>
        private void UpdateDOTS(float timeElapsed)
        {
            foreach (var activeDot in activeDots)
            {
                double dmg = activeDot.Update(timeElapsed);
                if (dmg > 0)
                {
                    // popDamage is false, so DoT ticks never produce damage popups.
                    if (DamageMonster(dmg, MonsterDamageCategory.DPS, 0, activeDot.AttackSource, false))
                    {
                        var attackDef = activeDot.AttackSource.AttackDef;
                        if (attackDef != null)
                        {
                            controller.ActiveCampaignData.EventDispatcher.FireDOTKilledMonster(this, activeDot.AttackSource.Hero, attackDef);
                        }
                    }
                }
                // Stops further ticks once a tick has killed the monster.
                if (isKilled)
                    break;
            }

            // Keys are copied into the buffer first, so killing the monster mid-loop cannot alter
            // the sequence being enumerated.
            tmpDotEffects.AddRange(effects.GetEffectsByKey("damage_over_time", EffectKeyCollection.ParentMode.IncludeParents, new EffectKeyQueryParams(controller)));
            foreach (EffectKey tmpDotEffect in tmpDotEffects)
            {
                // The amount is treated as damage per second.
                double dmg = tmpDotEffect.GetDefaultComputedAmount() * timeElapsed;
                if (dmg > 0)
                {
                    if (DamageMonster(dmg, MonsterDamageCategory.DPS, 0, tmpDotEffect.ParentEffect.Owner, false))
                    {
                        var attackDef = tmpDotEffect.ParentEffect.Source.GetThisAs<AttackDef>();
                        if (attackDef != null && tmpDotEffect.ParentEffect.Owner != null)
                        {
                            controller.ActiveCampaignData.EventDispatcher.FireDOTKilledMonster(this, tmpDotEffect.ParentEffect.Owner, attackDef);
                        }
                    }
                }

                if (isKilled)
                    break;
            }
            tmpDotEffects.Clear();
        }

        #endregion

        #region Attacks

        /// <summary>
        /// Picks targets when the monster is free. Ranged and static monsters engage any target
        /// found. Melee monsters engage within max(128, AttackOffset.x × 1.4) px: with an offset of
        /// 100 the threshold is 140, so X 300 against AttackX 170 (gap 130) engages. If nothing
        /// engages and the path is finished, the monster walks on to its default target.
        /// </summary>
        private void UpdateAttackTarget()
        {
            if (inPushBack)
                return;

            if (Attacking)
                return;

            if (MonsterDef.Attack == null)
                return;

            var usedTarget = false;

            // FRONT_2_COL is looked up as FRONT for the range test. The full column set is
            // gathered afterwards from the formation.
            var attackTargetType = MonsterDef.Attack.Target;
            if (MonsterDef.Attack.Target == AttackDef.AttackTarget.FRONT_2_COL)
                attackTargetType = AttackDef.AttackTarget.FRONT;


            FormationSlot possibleAttackTarget = parentArea.GetAttackTarget(attackTargetType);

            // X minus AttackX is how far the monster still is to the right of the slot's attack
            // point.
            if (possibleAttackTarget != null && (MonsterDef.IsRanged || X - possibleAttackTarget.AttackX < Math.Max(128f, MonsterDef.AttackOffset.x * 1.4f) || IsStaticMonster))
            {
                if (MonsterDef.Attack.Target == AttackDef.AttackTarget.FRONT_2_COL)
                {
                    foreach (var col in controller.Formation.GetAttackTargets(MonsterDef.Attack.Target))
                    {
                        currentAttackTargets.AddTarget(col);
                    }
                }
                else
                {
                    currentAttackTargets.AddTarget(possibleAttackTarget);
                    // Adds extra targets up to NumTargetsBase. Each lookup excludes slots already
                    // chosen, and null results are skipped, so fewer targets can be gathered.
                    for (int i = 1; i < MonsterDef.Attack.NumTargetsBase; i++)
                    {
                        FormationSlot attackTarget = parentArea.GetAttackTarget(MonsterDef.Attack.Target, currentAttackTargets.Targets);
                        if (attackTarget != null)
                        {
                            currentAttackTargets.AddTarget(attackTarget);
                        }
                    }
                }

                isInRangeOfAttackTarget = false;
                atMinRangedDistance = false;

                GotoAttackTarget();

                usedTarget = true;
            }

            // Prevents a monster with no target from standing still at the end of its path.
            if (movePath.Complete && !usedTarget)
            {
                SetDefaultWalkTarget();
            }
        }

        /// <summary>
        /// Releases the wait when the killed monster's ID matches monster_id and the event order
        /// passes, which records it. When end_static_when_ready is present, whatever its value, a
        /// static monster becomes mobile and heads for its target or its default walk point.
        /// </summary>
        private void CheckWaitingMonsterKilled(ActiveCampaignData e, MonsterDef monster)
        {
            if (monsterDef.WaitForMonsterDeath != null
                && monster.ID == SafeRead.Int(monsterDef.WaitForMonsterDeath, "monster_id")
                && CheckEventOrder(monsterDef.WaitForMonsterDeath, true))
            {
                waitingMonsterKilled = false;

                // Only the presence of the key is checked, not its value.
                if (monsterDef.WaitForMonsterDeath.ContainsKey("end_static_when_ready") && IsStaticMonster)
                {
                    IsStaticMonster = false;
                    StaticPosition = null;
                    isInRangeOfAttackTarget = false;
                    movePath.Clear();
                    if (currentAttackTargets.HasTargets)
                    {
                        GotoAttackTarget();
                    }
                    else
                    {
                        SetDefaultWalkTarget();
                    }
                }
            }
        }

        /// <summary>
        /// attackTimer counts down between melee swings, and each swing adds attackTime (5 s) back.
        /// </summary>
        private float attackTimer;
        private float attackTime = 5;

        /// <summary>
        /// Range checks, attack starts and retargeting for the current targets. For melee, the
        /// monster is in range when within 60 px vertically of the target's AttackY plus offset.y,
        /// and when X - AttackX &lt;= AttackOffset.x + RandomMeleeOffset. For example, offset 100
        /// and random -10 give 90, so X 250 against AttackX 170 (gap 80) is in range.
        /// </summary>
        private void UpdateAttack(float timeElapsed)
        {
            if (!currentAttackTargets.HasTargets)
            {
                return;
            }
            if (monsterDef.Attack == null)
            {
                return;
            }

            // Limits for a melee monster: the attack offset plus this life's random jitter
            // horizontally, and 60 px vertically.
            float offsetMinX = monsterDef.AttackOffset.x + RandomMeleeOffset;
            float offsetMinY = 60;
            // Ranged monsters use 1600 px for both limits.
            if (MonsterDef.IsRanged)
            {
                offsetMinX = 1600;
                offsetMinY = 1600;
            }
            // The horizontal test is one-sided: a monster already left of the limit counts as in
            // range.
            if (Math.Abs(Y - (currentAttackTargets.FirstTarget.AttackY + monsterDef.AttackOffset.y)) <= (offsetMinY)
                && X - currentAttackTargets.FirstTarget.AttackX <= (offsetMinX))
            {
                isInRangeOfAttackTarget = true;
            }
            // Static melee monsters always count as in range.
            if (IsStaticMonster && !MonsterDef.IsRanged)
            {
                isInRangeOfAttackTarget = true;
            }
            // Reaching the minimum ranged distance also starts power boosting for monsters that
            // have it.
            if (X <= GetMinRangedX())
            {
                atMinRangedDistance = true;
                if (monsterDef.PowerBoosts && !isPowerBoosting)
                {
                    StartPowerBoosting();
                }
            }
            // Ranged monsters register as attackers on every target once they stand at their
            // minimum distance; AttackTargetsHandler.Clear later unregisters them.
            if (MonsterDef.IsRanged && atMinRangedDistance)
            {
                foreach (FormationSlot formationSlot in currentAttackTargets.Targets)
                {
                    formationSlot.AddAttacker(this);
                }
            }

            // Attacks start only when the attack is ready and not already running, the monster is
            // in range, and no monster death is pending.
            if (MonsterDef.Attack != null && MonsterDef.Attack.Ready && !MonsterDef.Attack.Active && isInRangeOfAttackTarget && !(waitingMonsterKilled ?? false))
            {
                bool startAttack = true;
                // A BecomeStaticAt with attack_before_reaching false holds back attacks until the
                // monster has turned static.
                if (monsterDef.BecomeStaticAt != null && CheckEventOrder(monsterDef.BecomeStaticAt, false) && !IsStaticMonster
                    && monsterDef.BecomeStaticAt.ContainsKey("attack_before_reaching")
                    && !SafeRead.Bool(monsterDef.BecomeStaticAt, "attack_before_reaching"))
                {
                    startAttack = false;
                }
                if (startAttack)
                {
                    // Each next_attack_miss_chance key gets its own roll, and the first success
                    // marks the whole attack as missed. Keys of 20 and 30 give two separate rolls
                    // at 0.2 and 0.3. EndAttack consumes the keys afterwards.
                    lastAttackMissed = false;
                    foreach (EffectKey effectKey in effects.GetEffectsByKey("next_attack_miss_chance", EffectKeyCollection.ParentMode.IncludeParents, new EffectKeyQueryParams(controller)))
                    {
                        double amount = effectKey.GetDefaultComputedAmount() / 100;
                        if (Utils.RandomDouble() <= amount)
                        {
                            lastAttackMissed = true;
                            break;
                        }
                    }

                    // The attack id goes up before "shoot", so every projectile from this volley
                    // carries the same id.
                    if (MonsterDef.IsRanged)
                    {
                        currentAttackId++;
                        SetAnimation("shoot");
                        MonsterDef.Attack.Activate();
                    }
                    else
                    {
                        // This monster dies on reaching the formation instead of attacking, with
                        // an empty killing-blow record.
                        if (monsterDef.DiesAtFormation)
                        {
                            health = 0;
                            healthBar.SetHealth(0, true);
                            Killed(new LastHitInfo());
                            return;
                        }
                        else
                        {
                            // Melee targets register this monster as an attacker. A hero with
                            // stun_monster_on_attack stuns it for the stun_time of the first
                            // matching key.
                            foreach (FormationSlot formationSlot in currentAttackTargets.Targets)
                            {
                                formationSlot.AddAttacker(this);
                                if (formationSlot.HasHero)
                                {
                                    var hero = formationSlot.GetHero();
                                    // Only the first matching key is read, even if the hero has
                                    // several.
                                    if (hero.CheckHasEffect("stun_monster_on_attack"))
                                    {
                                        var effectKey = hero.EffectKeys.GetEffectsByKey("stun_monster_on_attack", EffectKeyCollection.ParentMode.IncludeParents, null)
                                            .First();
                                        if (effectKey.Data.ContainsKey("stun_time"))
                                        {
                                            Stun((float)SafeRead.Double(effectKey.Data, "stun_time"));
                                        }
                                    }
                                }
                            }
                            if (monsterDef.PowerBoosts && !isPowerBoosting)
                            {
                                StartPowerBoosting();
                            }
                            // InstaWipe fails the whole area. InstaKill "hero" kills the targeted
                            // heroes, and "col" kills every hero in any targeted column. Each then
                            // checks DieAfterDamageHero.
                            if (monsterDef.InstaWipe)
                            {
                                parentArea.AreaFailed();
                                CheckDieAfterDamageHero();
                            }
                            else if (monsterDef.InstaKill == "hero")
                            {
                                // Only the slots currently targeted lose their heroes.
                                foreach (var t in currentAttackTargets.Targets)
                                {
                                    t.KillHero();
                                }
                                CheckDieAfterDamageHero();
                            }
                            else if (monsterDef.InstaKill == "col")
                            {
                                // The columns hit are collected first, then every formation slot
                                // in one of those columns loses its hero.
                                var hits = new HashSet<int>(
                                    from t in currentAttackTargets.Targets select t.SlotDef.Column);
                                foreach (var slot in controller.Formation.Slots)
                                {
                                    if (hits.Contains(slot.SlotDef.Column))
                                    {
                                        slot.KillHero();
                                    }
                                }
                                CheckDieAfterDamageHero();
                            }
                            else
                            {
                                // Normal melee swings follow attackTimer. It only drains while the
                                // attack gate above is open.
                                attackTimer -= timeElapsed;

                                if (attackTimer < 0)
                                {
                                    // Swings only if at least one target slot is still attackable.
                                    // Otherwise the timer keeps running below zero until one is.
                                    if (currentAttackTargets.Targets.Any(t => t.Attackable))
                                    {
                                        currentAttackId++;
                                        // Adding attackTime instead of resetting keeps the
                                        // overshoot: a timer at -0.02 becomes 4.98.
                                        attackTimer += attackTime;

                                        SetAnimation("attack");
                                        bool done = true;
                                        // If the attack animation has enough frames, damage waits
                                        // for the AttackFrame frame event; otherwise it is applied
                                        // at once.
                                        if (monsterDef.AttackFrame.HasValue
                                            && (currentAnimationName == "attack")
                                            && (monsterGraphic.TotalFrames > monsterDef.AttackFrame.Value))
                                        {
                                            done = false;
                                            monsterGraphic.SetFrameEvent(monsterGraphic.GetSequence(), monsterDef.AttackFrame.Value, DoAttackDamage, true);
                                        }
                                        if (done)
                                        {
                                            DoAttackDamage();
                                        }
                                    }
                                }
                                if (hasCancelableEffects)
                                {
                                    //Special case where we delay cancelling effects to the start of the next attack
                                    //So that the effects can be seen
                                    if (cancelEffectsTimer == null)
                                    {
                                        cancelEffectsTimer = new SimpleTimer();
                                    }
                                    if (!cancelEffectsTimer.Active)
                                    {
                                        cancelEffectsTimer.Start(0.5f, CancelAtStartOnlyProperties);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When none of the targets holds a targetable hero and no attack is playing, the
            // monster waits a random 0.1 to 3 s, then MoveOnToNewTarget moves on.
            if (currentAttackTargets.HasTargets)
            {
                if (currentAttackTargets.Targets.None(t => t.ContainsTargetableHero)
                    && !Attacking
                    && !moveAfterTargetKilledDelay.Active)
                {
                    // UnityEngine.Random.Range with float arguments returns a value in [0.1, 3].
                    float hangout = UnityEngine.Random.Range(0.1f,3);
                    moveAfterTargetKilledDelay.Start(hangout, MoveOnToNewTarget);
                }
            }
        }

        /// <summary>
        /// The frame-event callback removes itself first, so damage lands once per swing.
        /// </summary>
        private void DoAttackDamage(Drawable drawable)
        {
            if (monsterDef.AttackFrame.HasValue)
            {
                monsterGraphic.RemoveFrameEvent(monsterGraphic.GetSequence(), monsterDef.AttackFrame.Value,
                    DoAttackDamage);
            }
            DoAttackDamage();
        }

        /// <summary>
        /// Increases with each melee swing or ranged volley. ApplyEffectsOnHit uses it to apply
        /// on-hit effects once per attack per hero.
        /// </summary>
        private int currentAttackId;

        /// <summary>
        /// Resolves one melee swing. A miss shows "Miss!" between the monster and its targets; a
        /// hit damages or kills each target, then plays hit graphics and effects for heroes still
        /// standing. EndAttack always runs afterwards.
        /// </summary>
        private void DoAttackDamage()
        {
            if (lastAttackMissed)
            {
                // Starts at the monster and moves 70% of the way toward each target in turn. With
                // one target, the monster at (500,300) and the slot at (200,300) give (290,300).
                Vector2 attackCenterPoint = new Vector2(X, Y);
                foreach (var currentAttackTarget in currentAttackTargets.Targets)
                {
                    attackCenterPoint = attackCenterPoint * .3f + currentAttackTarget.SlotPosition * .7f;
                }
                PopMissedText(attackCenterPoint);
            }
            else
            {
                // currentAttackTargets is never null, since it is set in the constructor; Attack
                // can be null.
                if (currentAttackTargets != null && MonsterDef.Attack != null)
                {
                    if (monsterDef.OneShotDamage)
                    {
                        foreach (var currentAttackTarget in currentAttackTargets.Targets)
                        {
                            currentAttackTarget.KillHero();
                        }
                    }
                    else
                    {
                        foreach (FormationSlot currentAttackTarget in currentAttackTargets.Targets)
                        {
                            currentAttackTarget.DamageHero(
                                MonsterDef.GetAttackDamage(MonsterDef.Attack),
                                false, this, Hero.HeroDamageType.Melee);
                        }
                    }
                   
                    // Graphics and effects only run for slots that still hold a hero after the
                    // damage.
                    foreach (FormationSlot currentAttackTarget in currentAttackTargets.Targets)
                    {
                        if (currentAttackTarget.HasHero)
                        {
                            // The melee hit graphic is shown only when melee_hit_graphic is true
                            // on the first attack frame sequence; the pooled drawable returns
                            // itself on completion.
                            if (MonsterDef.Attack.AnimationInfo.AttackFrameSequences.Count > 0 &&
                                MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData.ContainsKey(
                                    "melee_hit_graphic") &&
                                SafeRead.Bool(
                                    MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData,
                                    "melee_hit_graphic"))
                            {
                                var meleeHit = meleeHitPool.GetNextObject();
                                meleeHit.Play((int) currentAttackTarget.SlotPosition.x,
                                    (int) currentAttackTarget.SlotPosition.y - 30, () =>
                                    {
                                        meleeHitPool.ReturnObject(meleeHit);
                                    }, controller.GameScreen.CharacterLayer,
                                    currentAttackTarget.SlotPosition.y + 1);
                            }
                            if (MonsterDef.Attack.AnimationInfo.AttackFrameSequences.Count > 0 &&
                                MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].EffectFrames.ContainsKey(
                                    "hit"))
                            {
                                EffectDef effE = MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0]
                                    .EffectFrames["hit"];
                                Effect eff = new Effect(controller, this, effE,
                                    currentAttackTarget.GetHero());
                                eff.OverrideOwnerName(monsterDef.Name);
                                eff.RemoveOnFinish();
                                eff.CheckRequirementsAndApply();
                            }
                            ApplyEffectsOnHit(currentAttackTarget.GetHero());
                        }
                    }
                }
            }

            EndAttack();
        }

        /// <summary>
        /// Places the pooled "Miss!" text 80 px above the point with a very high depth, so it draws
        /// over everything.
        /// </summary>
        private void PopMissedText(Vector2 target)
        {
            PopText missedText = missedTextPool.GetNextObject();
            missedText.Play("Miss!", Color.red, (int)target.x, (int)target.y - 80, () => missedTextPool.ReturnObject(missedText), controller.GameScreen.CharacterLayer, 0, "Tiamat36");
            missedText.SetDepth(999999);
        }

        /// <summary>
        /// Applies the def's EffectsOnHit once per attack per hero. The last attack id applied to
        /// each hero is kept, and ids at or below it are skipped: once attack 4 has applied to a
        /// hero, a second projectile from attack 4 applies nothing. Effects marked one_per_target
        /// are also skipped when the hero already carries a key from this monster.
        /// </summary>
        private void ApplyEffectsOnHit(Hero hero, int? attackId = null)
        {
            if (monsterDef.EffectsOnHit != null)
            {
                if (!attackId.HasValue)
                {
                    attackId = currentAttackId;
                }
                if (lastAttackIdEffectOnHero == null)
                {
                    lastAttackIdEffectOnHero = new Dictionary<Hero, int>();
                }
                // -1 lets the first attack, with id 0 or more, always pass.
                if (!lastAttackIdEffectOnHero.ContainsKey(hero))
                {
                    lastAttackIdEffectOnHero.Add(hero, -1);
                }
                // Without an explicit id the current attack id is used; ranged hits pass the id
                // stored on their projectile.
                if (lastAttackIdEffectOnHero[hero] >= attackId.Value)
                {
                    return;
                }
                lastAttackIdEffectOnHero[hero] = attackId.Value;

                foreach (EffectDef effE in monsterDef.EffectsOnHit)
                {
                    // The check compares the key's Source to this monster, so effects from other
                    // monsters of the same kind do not block.
                    if (effE.BaseEffectKeyParams.Data.ContainsKey("one_per_target") && SafeRead.Bool(effE.BaseEffectKeyParams.Data, "one_per_target"))
                    {
                        bool skip = false;
                        foreach (var effectKey in hero.EffectKeys.GetEffectsByKey(effE.BaseEffectKeyParams.Def.Key, EffectKeyCollection.ParentMode.IncludeParents, null))
                        {
                            if (effectKey.Source == this)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (skip)
                            continue;
                    }
                    Effect eff = new Effect(controller, this, effE, hero);
                    eff.OverrideOwnerName(monsterDef.Name);
                    eff.RemoveOnFinish();
                    eff.CheckRequirementsAndApply();
                }
            }
        }

        /// <summary>
        /// Random delay before giving up on targets that no longer hold a targetable hero.
        /// </summary>
        private SimpleTimer moveAfterTargetKilledDelay = new SimpleTimer();

        /// <summary>
        /// Checks again because the delay may have passed after new targets appeared or a hero
        /// returned. It then clears the targets and walks left at the current height.
        /// </summary>
        private void MoveOnToNewTarget()
        {
            if (!currentAttackTargets.HasTargets || currentAttackTargets.Targets.Any(t => t.ContainsTargetableHero))
                return;

            currentAttackTargets.Clear();
            isInRangeOfAttackTarget = false;
            atMinRangedDistance = false;
            SetTarget(-100, (int) Y, null);
        }

        /// <summary>
        /// Ends the spawn phase once. It fires the callback, starts a repeating one-second heal
        /// timer for healer defs, and applies rule effects not tied to death.
        /// </summary>
        public void DoneTransitioning()
        {
            if (transitioning)
            {
                transitioning = false;
                if (OnDoneTransitioning != null)
                {
                    OnDoneTransitioning(this);
                }
                // The third argument appears to make the timer repeat, so HealOtherMonsters runs
                // every second until healTimer is stopped.
                if (monsterDef.HealsAllMonstersPercent.HasValue)
                {
                    healTimer.Start(1, HealOtherMonsters, true);
                }
                // false selects the rule effects that start on spawn rather than at death.
                StartEffects(false);
            }
        }

        /// <summary>
        /// inPushBack is true while a knockback path runs; it blocks targeting and ignores blocking
        /// and speed regions. backgroundMoveAccum holds the fractional scroll for static monsters.
        /// </summary>
        private bool inPushBack;
        private float backgroundMoveAccum;


        /// <summary>
        /// Static monsters without a fixed position only scroll with the background and are
        /// deactivated once off screen. Mobile monsters react to background regions, get blocked by
        /// non-passable monsters, step along their path, switch between walk and idle, and may turn
        /// static through BecomeStaticAt.
        /// </summary>
        private void UpdateMovement(float timeElapsed)
        {
            if (IsStaticMonster)
            {
                if (!StaticPosition.HasValue)
                {
                    //Need to move to keep up with the background
                    backgroundMoveAccum += parentArea.ScrollSpeed * timeElapsed;
                    // Only whole pixels are applied. With ScrollSpeed 30 and a 0.05 s frame the
                    // accumulator reaches 1.5, so the monster moves 1 px and keeps 0.5.
                    if (backgroundMoveAccum > 0)
                    {
                        int amtMove = (int) Math.Floor(backgroundMoveAccum);
                        if (amtMove > 0)
                        {
                            X -= amtMove;
                            backgroundMoveAccum -= amtMove;
                            // A static monster more than MONSTER_SPAWN_X_OFFSCREEN px past the
                            // left edge is handed to the area for deactivation.
                            if (X < -MONSTER_SPAWN_X_OFFSCREEN)
                            {
                                parentArea.DeactivateMonster(this);
                            }
                        }
                    }
                }
                return;
            }

            // A knockback region calls PushBack every frame the monster stands in it.
            var backRegions = parentArea.ScrollingBackground.GetRegionsAtLocation((int) X, (int) Y);
            for (var i = 0; i < backRegions.Count; i++)
            {
                if (backRegions[i].Effect == "knockback")
                {
                    PushBack(backRegions[i].Value);
                }
            }

            if (!movePath.Complete)
            {
                var pctTrav = GetAreaTravelledPercent();
                float speedForMove = GetCurrentSpeed();
                // Blocking and speed regions are ignored during pushback so knockback always
                // travels at its fixed speed.
                if (!inPushBack)
                {
                    Vector2 pos = new Vector2(X, Y);
                    // Any non-passable monster whose footprint covers this position stops this
                    // monster for the frame.
                    foreach (Monster monster in parentArea.ActiveMonsters)
                    {
                        if (monster != this && !monster.Passable && monster.InFootprint(pos))
                        {
                            speedForMove = 0;
                        }
                    }
                    // Several speed regions multiply together: 0.5 and 0.8 give 0.4.
                    for (var i = 0; i < backRegions.Count; i++)
                    {
                        if (backRegions[i].Effect == "speed_multiplier")
                        {
                            speedForMove *= backRegions[i].Value;
                        }
                    }
                }

                // After more than StunsAllowed hits, the monster creeps during "hit" at min(0.5,
                // HitCount/25 - 1) of its speed. HitCount 30 gives 0.2, and 40 gives 0.6, capped
                // to 0.5.
                if (HitCount > StunsAllowed && currentAnimationName == "hit")
                {
                    Vector2 newPos = movePath.Move(timeElapsed * speedForMove * Math.Min(0.5f, HitCount / (float)StunsAllowed - 1));
                    SetPosition((int)newPos.x, (int)newPos.y);
                }

                // Normal path steps are skipped while shooting or reacting to a hit.
                var shootingOnPath = currentAnimationName == "shoot" || currentAnimationName == "hit";

                if (!shootingOnPath)
                {
                    // Stairs shift the whole path vertically by Value × time × speed before the
                    // step, so the monster climbs while walking.
                    foreach (var backRegion in backRegions)
                    {
                        if (backRegion.Effect == "stairs")
                        {
                            movePath.MovePath(new Vector2(0, backRegion.Value * timeElapsed * speedForMove));
                        }
                    }

                    Vector2 newPos = movePath.Move(timeElapsed * speedForMove);
                    SetPosition((int) newPos.x, (int) newPos.y);
                }

                // Arrival or being blocked switches to idle. The animation being left is
                // remembered, so walking resumes with it when movement restarts.
                if (movePath.Complete || speedForMove == 0)
                {
                    if (!Attacking)
                    {
                        if (currentAnimationName != "idle")
                        {
                            lastWalkAnimation = currentAnimationName;
                            SetAnimation("idle");
                        }
                    }
                }
                // Resumes the remembered walk animation once movement is possible again.
                if (!movePath.Complete && speedForMove > 0 && !Attacking)
                {
                    if (currentAnimationName == "idle" && lastWalkAnimation != null)
                    {
                        SetAnimation(lastWalkAnimation);
                    }
                }
                // Fires the tutorial halfway event only on the frame that crosses 50% of the
                // travel distance.
                var newpctTrav = GetAreaTravelledPercent();
                if (pctTrav < 0.5 && newpctTrav >= 0.5)
                {
                    controller.TutorialEvents.FireMonsterHalfway();
                }

                // The first switch happens once the monster is farther than from_right_edge from
                // the play area's right edge. Later, walk_to_wipe stops it again each time it is
                // moving while heroes are alive. The order check here does not update; the update
                // happens only when the switch takes place.
                if (monsterDef.BecomeStaticAt != null && IsAlive
                    && CheckEventOrder(monsterDef.BecomeStaticAt, false))
                {
                    bool doStatic = false;
                    // The first conversion depends only on distance; after that, only walk_to_wipe
                    // can make the monster static again.
                    if (!hasAlreadySwitchedToStatic)
                    {
                        if (monsterDef.BecomeStaticAt.ContainsKey("from_right_edge")
                            && controller.PlayAreaRect.PlayAreaRight - X >
                            (float)SafeRead.Double(monsterDef.BecomeStaticAt, "from_right_edge"))
                        {
                            doStatic = true;
                        }
                    }
                    else if (monsterDef.BecomeStaticAt.ContainsKey("walk_to_wipe")
                             && SafeRead.Bool(monsterDef.BecomeStaticAt, "walk_to_wipe")
                             && controller.Formation.NumAliveHeroes > 0)
                    {
                        doStatic = true;
                    }

                    // Turning static records the event order, pins the current position and clears
                    // the path.
                    if (doStatic)
                    {
                        CheckEventOrder(monsterDef.BecomeStaticAt, true);
                        IsStaticMonster = true;
                        StaticPosition = new Vector2(X, Y);
                        SetAnimation("idle");
                        movePath.Clear();
                        if (!hasAlreadySwitchedToStatic)
                        {
                            hasAlreadySwitchedToStatic = true;
                            // The AllHeroesKilled subscription is added only on the first switch,
                            // so it is added once; Killed and Deactivate remove it.
                            if (monsterDef.BecomeStaticAt.ContainsKey("walk_to_wipe")
                                && SafeRead.Bool(monsterDef.BecomeStaticAt, "walk_to_wipe"))
                            {
                                controller.ActiveCampaignData.EventDispatcher.AllHeroesKilled += AllHeroesKilledForWalk;
                            }
                        }
                    }
                }
            }
            else
            {
                // A finished path ends any pushback.
                inPushBack = false;
            }
            // While hovered, the bar lives in the parent's space and must follow the monster.
            if (isMouseOn)
            {
                PositionHealthBar();
            }
        }

        /// <summary>
        /// Once every hero is dead, a walk_to_wipe monster becomes mobile again, keeps its progress
        /// along the spawn-to-exit line and is forced back into "walk".
        /// </summary>
        private void AllHeroesKilledForWalk(ActiveCampaignData e)
        {
            IsStaticMonster = false;
            UpdateSpawnPosition(spawnX, spawnY);
            SetAnimation("walk", true);
        }

        /// <summary>
        /// Progress from the play area's right edge to 30 px past the formation, clamped to 0..1.
        /// With an edge of 1600 and a formation xMax of 370, travel is 1600 - 400 = 1200, so X 1000
        /// gives (1600 - 1000)/1200 = 0.5.
        /// </summary>
        public double GetAreaTravelledPercent()
        {
            double playareawidth = controller.PlayAreaRect.PlayAreaRect.xMax;
            double formWidth = controller.Formation.FormationBounds.xMax + 30;
            double travelDistance = playareawidth - formWidth;
            return Math.Max(0, Math.Min(1, (playareawidth - X) / travelDistance));
        }

        /// <summary>
        /// Fires one projectile. A target from the special overrides comes first; otherwise the
        /// slot at index, wrapping over the targets. With no target the ranged attack ends. The
        /// attack id is passed along so the hit can be attributed to this attack.
        /// </summary>
        public void FireProjectile(int index)
        {
            if (MonsterDef.Attack == null)
                return;

            Target target = null;
            // The override chain can redirect projectiles, for example for special attack types.
            if (specialHandlerOverrides != null)
            {
                target = specialHandlerOverrides.GetNextTarget();
            }
            if (target == null)
            {
                // A slot that no longer holds a targetable hero yields no target.
                var attackTarget = currentAttackTargets.TargetAtIndex(index);
                if (attackTarget != null && attackTarget.ContainsTargetableHero)
                {
                    target = new CharacterTarget(attackTarget.HeroGraphic);
                }   
            }

            if (target != null)
            {
                // The shoot offset scales with the graphic's size; Abs removes the mirror sign
                // from ScaleX.
                var xOffset = (int)(MonsterDef.ShootOffset.x * Math.Abs(monsterGraphic.ScaleX));
                var yOffset = (int)(MonsterDef.ShootOffset.y * Math.Abs(monsterGraphic.ScaleY));
                ProjectileManager.Instance.FireProjectile(controller,
                this, MonsterDef.Attack.AnimationInfo.ProjectileName, (int)X + xOffset, (int)Y + yOffset, controller.GameScreen.CharacterLayer, target,
                    AttackRangedComplete, currentAttackId);   
            }
            else
            {
                EndRangedAttack();
            }
        }

        /// <summary>
        /// Fires at the shoot frame. The override chain may replace the projectile count; each
        /// projectile gets the next index, so targets are used in turn.
        /// </summary>
        private void AnimationFireFrame(Drawable d)
        {
            if (MonsterDef.Attack == null)
                return;

            // projectilesLeft is set before firing, so each completion can count down to the end
            // of the volley.
            projectilesLeft = MonsterDef.Attack.AnimationInfo.GetProjectileCount(MonsterDef.Attack);
            if (specialHandlerOverrides != null)
            {
                projectilesLeft = specialHandlerOverrides.GetNumTargets() ?? projectilesLeft;
            }
            for (int i = 0; i < projectilesLeft; i++)
            {
                FireProjectile(projectilesFired++);
            }
        }

        /// <summary>
        /// projectilesLeft counts projectiles still in flight; at zero the ranged attack ends.
        /// projectilesFired is reset when "shoot" starts and gives each projectile its target
        /// index.
        /// </summary>
        private int projectilesLeft;
        private int projectilesFired;

        /// <summary>
        /// Resolves one projectile. A hero target is marked as under ranged attack for 1.1 × the
        /// cooldown; a miss shows text, otherwise the hero is damaged or killed and projectile and
        /// on-hit effects are applied. A special attack handler may keep the projectile busy; then
        /// its OnDone finishes the projectile later.
        /// </summary>
        private void AttackRangedComplete(Target target, Projectile projectile)
        {
            if (MonsterDef.Attack == null)
                return;

            CharacterTarget characterTarget = null;
            if (target is CharacterTarget)
                characterTarget = (CharacterTarget)target;

            if (characterTarget != null)
            {
                // For example, a cooldown of 4 keeps the slot's ranged-attacker entry for 4.4.
                characterTarget.TargetCharacter.ParentSlot.AddRangedAttacker(targetReference, MonsterDef.Attack.CooldownTime*1.1);

                // A missed projectile still counts down projectilesLeft before returning.
                if (lastAttackMissed)
                {
                    PopMissedText(new Vector2(target.X, target.Y));
                    FinishProjectile();
                    return;
                }
                else
                {
                    if (monsterDef.OneShotDamage)
                    {
                        if (characterTarget.TargetCharacter != null && characterTarget.TargetCharacter.ParentSlot != null)
                        {
                            characterTarget.TargetCharacter.ParentSlot.KillHero();
                        }
                    }
                    else
                    {
                        characterTarget.Damage(MonsterDef.GetAttackDamage(MonsterDef.Attack), 1, this);
                    }
                    if (characterTarget.TargetCharacter.ParentSlot.HasHero)
                    {
                        if (MonsterDef.Attack.AnimationInfo.AttackFrameSequences.Count > 0 && MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].EffectFrames.ContainsKey("projectile"))
                        {
                            EffectDef eff = MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].EffectFrames["projectile"];
                            var effect = new Effect(controller, this, eff, characterTarget.TargetCharacter.ParentSlot.GetHero());
                            effect.OverrideOwnerName(monsterDef.Name);
                            effect.RemoveOnFinish();
                            effect.CheckRequirementsAndApply();
                        }
                        // The id travels on the projectile, so a late projectile uses the attack
                        // that fired it, not the current one.
                        int? attackId = projectile.UserData as int?;
                        ApplyEffectsOnHit(characterTarget.TargetCharacter.ParentSlot.GetHero(), attackId);
                    }
                }
            }
            bool done = true;
            // Special handlers run for non-character targets, or for character targets whose slot
            // still holds a hero.
            if (characterTarget == null || characterTarget.TargetCharacter != null)
            {
                if (characterTarget == null || characterTarget.TargetCharacter.ParentSlot.HasHero)
                {
                    if (MonsterDef.Attack.AnimationInfo.AttackFrameSequences.Count > 0
                        && MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData.ContainsKey("special_attack_handler"))
                    {
                        var dict = SafeRead.DictStrObj(MonsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData,
                            "special_attack_handler");
                        if (dict.ContainsKey("type"))
                        {
                            var handler = GetNewSpecialAttackHandler(SafeRead.GetString(dict, "type"), characterTarget == null ? null : characterTarget.TargetCharacter.ParentSlot.GetHero());
                            // A false result means the handler is still working;
                            // ProjectileHandlerFinished then completes the projectile.
                            done = handler.ActivateRanged(dict, projectile);
                            if (!done)
                            {
                                handler.OnDone += ProjectileHandlerFinished;
                            }
                        }
                    }
                }   
            }
            if (done)
            {
                FinishProjectile();
            }
        }

        /// <summary>
        /// Runs once per handler: it unsubscribes itself, then counts down the projectile.
        /// </summary>
        private void ProjectileHandlerFinished(MonsterSpecialAttackHandler handler)
        {
            handler.OnDone -= ProjectileHandlerFinished;
            FinishProjectile();
        }

        /// <summary>
        /// Decrements the in-flight count; the ranged attack ends at zero or below.
        /// </summary>
        private void FinishProjectile()
        {
            projectilesLeft--;
            if (projectilesLeft <= 0)
            {
                EndRangedAttack();
            }
        }

        /// <summary>
        /// Handler pools keyed by concrete type and shared by all monsters; each pool constructs
        /// its objects with the controller.
        /// </summary>
        static Dictionary<Type, ObjectPool<MonsterSpecialAttackHandler, CrusadersGameController>> specialAttackPool =
            new Dictionary<Type, ObjectPool<MonsterSpecialAttackHandler, CrusadersGameController>>();

        static Dictionary<Type, ObjectPool<MonsterSpecialAbilityHandler, CrusadersGameController>> specialAbilityPool =
            new Dictionary<Type, ObjectPool<MonsterSpecialAbilityHandler, CrusadersGameController>>();

        /// <summary>
        /// Special attack handlers still running for this monster, so they can be cancelled
        /// together.
        /// </summary>
        private List<MonsterSpecialAttackHandler> specialAttackHandlers;

        /// <summary>
        /// Maps the "type" strings from data to handler classes; unknown strings get no handler.
        /// </summary>
        static readonly Dictionary<string, Type> MonsterSpecialAttackTypes = new Dictionary<string, Type>()
        {
            {"devourer", typeof(MonsterSpecialAttackDevourer)},
            {"golem_spawn", typeof(MonsterSpecialAttackGolemSpawn)},
        };

        static readonly Dictionary<string, Type> MonsterSpecialAbilityTypes = new Dictionary<string, Type>()
        {
            {"kraken", typeof(MonsterSpecialAbilityKraken)},
        };

        /// <summary>
        /// One override provider per type, created on first use and shared by every monster.
        /// </summary>
        static Dictionary<string, IMonsterOverrides> handlersForOverrides = new Dictionary<string, IMonsterOverrides>();

        /// <summary>
        /// specialAbilityHandler is the pooled ability handler for this life.
        /// specialHandlerOverrides is the head of this monster's override chain.
        /// </summary>
        private MonsterSpecialAbilityHandler specialAbilityHandler;
        private MonsterSpecialHandlerOverrides specialHandlerOverrides;

        /// <summary>
        /// Takes a pooled handler of the mapped type, subscribes it for completion, tracks it and
        /// sets it up with this monster and the target hero. Unknown types return null.
        /// </summary>
        public MonsterSpecialAttackHandler GetNewSpecialAttackHandler(string handlerType, Hero target)
        {
            if (specialAttackHandlers == null)
            {
                specialAttackHandlers = new List<MonsterSpecialAttackHandler>();
            }
            Type type = null;
            if (MonsterSpecialAttackTypes.ContainsKey(handlerType))
            {
                type = MonsterSpecialAttackTypes[handlerType];
            }
            if (type != null)
            {
                if (!specialAttackPool.ContainsKey(type))
                {
                    specialAttackPool.Add(type, new ObjectPool<MonsterSpecialAttackHandler, CrusadersGameController>(type));
                }
                var handler = specialAttackPool[type].GetNextObject(controller);
                handler.OnDone += SpecialAttackHandlerDone;
                specialAttackHandlers.Add(handler);
                handler.Setup(this, target);
                return handler;
            }
            return null;
        }

        /// <summary>
        /// Like the attack version, but the handler is neither tracked nor subscribed; unknown
        /// types return null.
        /// </summary>
        public MonsterSpecialAbilityHandler GetNewSpecialAbilityHandler(string handlerType)
        {
            Type type = null;
            if (MonsterSpecialAbilityTypes.ContainsKey(handlerType))
            {
                type = MonsterSpecialAbilityTypes[handlerType];
            }
            if (type != null)
            {
                if (!specialAbilityPool.ContainsKey(type))
                {
                    specialAbilityPool.Add(type, new ObjectPool<MonsterSpecialAbilityHandler, CrusadersGameController>(type));
                }
                return specialAbilityPool[type].GetNextObject(controller);
            }
            return null;
        }

        /// <summary>
        /// Unsubscribes, returns the handler to its type's pool and stops tracking it.
        /// </summary>
        private void SpecialAttackHandlerDone(MonsterSpecialAttackHandler handler)
        {
            handler.OnDone -= SpecialAttackHandlerDone;
            Type type = handler.GetType();
            if (specialAttackPool.ContainsKey(type))
            {
                specialAttackPool[type].ReturnObject(handler);
            }
            if (specialAttackHandlers != null)
            {
                specialAttackHandlers.Remove(handler);
            }
        }

        public void RemoveAllSpecialAttackHandlers()
        {
            if (specialAttackHandlers == null)
                return;

            foreach (MonsterSpecialAttackHandler handler in specialAttackHandlers)
            {
                handler.Cancel();
                Type type = handler.GetType();
                if (specialAttackPool.ContainsKey(type))
                {
                    specialAttackPool[type].ReturnObject(handler);
                }
            }
            specialAttackHandlers.Clear();
        }

        /// <summary>
        /// Deactivates the def's attack first, so it can start again, then runs the shared cleanup.
        /// </summary>
        private void EndRangedAttack()
        {
            MonsterDef.Attack.Deactivate();
            EndAttack();
        }

        #endregion

        private List<EffectKey> tmpRemoveEffects = new List<EffectKey>();

        /// <summary>
        /// Runs after every melee swing and ranged volley, hit or miss. Miss-chance keys are copied
        /// into a buffer and then removed from the campaign, so they affect exactly one attack.
        /// Static monsters flagged always_new_targets then drop their targets, so the next frame
        /// picks new ones.
        /// </summary>
        private void EndAttack()
        {
            // Buffering avoids removing keys from the collection while it is being enumerated.
            tmpRemoveEffects.AddRange(effects.GetEffectsByKey("next_attack_miss_chance", EffectKeyCollection.ParentMode.IncludeParents, null));
            foreach (EffectKey tmpRemoveEffect in tmpRemoveEffects)
            {
                controller.ActiveCampaignData.RemoveEffectKey(tmpRemoveEffect);
            }
            tmpRemoveEffects.Clear();
            if (IsStaticMonster && monsterDef.Attack.AnimationInfo.AttackFrameSequences.Count > 0 &&
                monsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData.ContainsKey("always_new_targets") &&
                SafeRead.Bool(monsterDef.Attack.AnimationInfo.AttackFrameSequences[0].AllData, "always_new_targets"))
            {
                currentAttackTargets.Clear();
            }
        }

        #region Stun

        /// <summary>
        /// True between a successful Stun and StunDone.
        /// </summary>
        private bool stunned;
        public bool Stunned { get { return stunned; } }

        private SimpleTimer stunTimer = new SimpleTimer();
        /// <summary>
        /// healTimer drives HealOtherMonsters; Activate and ClearAliveInfo stop it.
        /// </summary>
        private SimpleTimer healTimer = new SimpleTimer();
        
        /// <summary>
        /// Returns false and changes nothing when stuns are disallowed or the monster is already
        /// stunned, so a second stun never extends the first. Otherwise it shows the stun overlay,
        /// pauses the monster and schedules StunDone.
        /// </summary>
        public bool Stun(float time, int? stunGraphic=null)
        {
            if (!monsterDef.AllowStun)
                return false;

            if (stunned)
                return false;

            stunned = true;
            ShowStunnedAnimation(stunGraphic);
            Pause();
            stunTimer.Start(time, StunDone);

            return true;
        }

        /// <summary>
        /// Applies campaign rule effects listed under this monster's ID whose StartAtDeath matches
        /// atDeath. The owner defaults to the campaign data. The "random_hero" target picks a
        /// living non-escort hero uniformly and skips the effect if there is none. Each applied
        /// effect is stored, so Deactivate can remove it or let it persist.
        /// </summary>
        private void StartEffects(bool atDeath)
        {
            if (controller.ActiveCampaignData == null || controller.ActiveCampaignData.CurrentRules == null)
                return;

            if (controller.ActiveCampaignData.CurrentRules.MonsterEffects != null)
            {
                if (controller.ActiveCampaignData.CurrentRules.MonsterEffects.ContainsKey(monsterDef.ID))
                {
                    if (monsterEffects == null)
                    {
                        monsterEffects = new List<Pair<MonsterEffect, Effect>>();
                    }
                    foreach (MonsterEffect monsterEffect in controller.ActiveCampaignData.CurrentRules.MonsterEffects[monsterDef.ID].Effects)
                    {
                        if (monsterEffect.StartAtDeath == atDeath)
                        {
                            // The campaign data is the default owner unless a target rule picks a
                            // hero.
                            IEffectOwner effectOwner = controller.ActiveCampaignData;
                            if (monsterEffect.Targets != null)
                            {
                                switch (monsterEffect.Targets)
                                {
                                    case "random_hero":
                                        var heroes = controller.Formation.Slots.Where(slot => slot.HasHero && !slot.GetHero().IsEscort && slot.GetHero().Alive).ToList();
                                        if (heroes.Count > 0)
                                        {
                                            // A uniform index: with 3 heroes, a roll of 0.7 gives
                                            // floor(2.1) = 2.
                                            int roll = (int) Math.Floor(Utils.RandomDouble()*heroes.Count);
                                            effectOwner = heroes[roll].GetHero();
                                        }
                                        else
                                        {
                                            effectOwner = null;
                                        }
                                        break;
                                }
                            }
                            if (effectOwner != null)
                            {
                                Effect eff=new Effect(controller,this, EffectDef.GetEffectDefFromString(monsterEffect.EffectString,monsterEffect.Data), effectOwner);
                                eff.OverrideOwnerName(monsterDef.Name);
                                eff.CheckRequirementsAndApply();
                                // The pair keeps the rule data next to the live effect, so
                                // Deactivate can read PersistAfterDeathSeconds.
                                monsterEffects.Add(new Pair<MonsterEffect, Effect>(monsterEffect, eff));
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Move After Death

        /// <summary>
        /// Turns the def's percentage into a fraction: 5 becomes 0.05.
        /// </summary>
        private void HealOtherMonsters()
        {
            double pct = monsterDef.HealsAllMonstersPercent.Value/100;
            parentArea.HealAllMonstersPercent(pct);
        }

        #endregion

        #region Misc Combat Info

        /// <summary>
        /// The ranged standing point: the farther right of the formation's right edge and the first
        /// target's AttackX + 400, plus this life's random offset. With xMax 370, AttackX 200 and
        /// offset 30, that gives max(370, 600) + 30 = 630.
        /// </summary>
        private int GetMinRangedX()
        {
            return (int) Math.Max(controller.Formation.FormationBounds.xMax, (currentAttackTargets.HasTargets ? currentAttackTargets.FirstTarget.AttackX + MIN_RANGED_DISTANCE : 0)) +
                   RandomRangedOffset;
        }

        /// <summary>
        /// Ranged monsters stop at their minimum distance. Melee monsters go to the target's attack
        /// point plus the def offset, the random melee offset and up to ±20 px vertical jitter.
        /// </summary>
        private void GotoAttackTarget()
        {
            if (MonsterDef.IsRanged)
            {
                SetTarget(GetMinRangedX(), (int) Y, null);
            }
            else
            {
                // 20 - r × 40 gives a vertical jitter between -20 and 20.
                SetTarget(currentAttackTargets.FirstTarget.AttackX + (int) monsterDef.AttackOffset.x + RandomMeleeOffset,
                    (int) (currentAttackTargets.FirstTarget.AttackY + monsterDef.AttackOffset.y + (20 - ((float) Utils.RandomDouble())*40)), null);
            }
        }

        /// <summary>
        /// The area's size scale does not apply left of the default formation width. A temporary
        /// speed replaces the def speed and multipliers but is still scaled. During transition,
        /// BaseSpawnSpeed × scale × spawn_speed_mod (at least 0.1) overrides both: a mod of 0.05
        /// becomes 0.1, giving 200 × 0.1 = 20.
        /// </summary>
        public float GetCurrentSpeed()
        {
            var speedslow = (float) parentArea.AreaSizeSpeedScale;
            // Past the default formation width the area scale is skipped entirely, whatever its
            // value.
            if (X < GamePlayAreaRect.DEFAULT_FORMATION_WIDTH)
            {
                speedslow = 1;
            }

            float newSpeed = (float) (monsterDef.Speed*speedslow*baseSpeedMultiplier);
            if (tempMoveSpeed.HasValue)
            {
                newSpeed = tempMoveSpeed.Value * speedslow;
            }
            if (transitioning)
            {
                double effectMult = parentArea.EffectKeys.GetEffectChainValue("spawn_speed_mod", 1,
                    new EffectKeyQueryParams(parentArea.GameController));
                // The floor keeps a large negative spawn modifier from stopping or reversing
                // spawning monsters.
                effectMult = Math.Max(0.1, effectMult);
                newSpeed = (float)(BaseSpawnSpeed * speedslow * effectMult);
            }

            // ADMIN_SPEED_OVERRIDE is a static factor applied to every monster's speed.
            return newSpeed*ADMIN_SPEED_OVERRIDE;
        }

        /// <summary>
        /// A global speed multiplier shared by all monsters; it also affects EstimatePositionIn.
        /// </summary>
        public static float ADMIN_SPEED_OVERRIDE = 1;

        /// <summary>
        /// 0 at the play area's right edge, 1 at the formation's edge, not clamped. With the edge
        /// at 1600, the formation at 400 and X = 1000: 1 - 600/1200 = 0.5.
        /// </summary>
        public float PercentDistanceToFormationEdge()
        {
            float formationEdge = controller.Formation.FormationBounds.xMax;
            return 1 - ((X - formationEdge) / (controller.PlayAreaRect.PlayAreaRight - formationEdge));
        }

        #endregion

        #region Update Handlers

        /// <summary>
        /// Overlay graphic defs resolved once when the class is first used.
        /// </summary>
        protected static GraphicDef slowedDef = GraphicFactory.Instance.GetGraphicDefByName("Effect_ShardRevealBlue");
        private static GraphicDef stunnedDef = GraphicFactory.Instance.GetGraphicDefByID(4175);
        public bool IsPowerBoosting { get { return isPowerBoosting; } }

        /// <summary>
        /// Static monsters never power boost. The flare graphic is created lazily and replayed. The
        /// first growth comes after 5 s; later ones use PowerBoostTime.
        /// </summary>
        public void StartPowerBoosting()
        {
            if (IsStaticMonster)
            {
                return;
            }
            if (powerBoostGraphic == null)
            {
                powerBoostGraphic = new Drawable("LevelUpFlare");
                powerBoostGraphic.Y = 40;
            }
            addChild(powerBoostGraphic);
            powerBoostGraphic.gotoAndPlay(0, Drawable.PlayMode.Forwards);
            isPowerBoosting = true;
            // Starting again while the timer runs does not reset the countdown.
            if (powerBoostTimer == null || !powerBoostTimer.Active)
            {
                powerBoostTimer = new SimpleTimer(5, IncreasePower);
            }
        }

        protected bool isPowerBoosting;
        protected SimpleTimer powerBoostTimer;
        private Drawable powerBoostGraphic;
        protected SimpleTween powerScaleTween;

        /// <summary>
        /// One growth step. It multiplies the popup factor and the AttackDPS stored on monsterDef
        /// itself, pulses the size up by 1%, schedules the next step and shows the boss popup.
        /// </summary>
        protected void IncreasePower()
        {
            bossPowerMultiplier *= (float)parentArea.GameController.CurrentRules.MonsterBaseStats.PowerBoostGrowthRate;
            // The change is written to monsterDef, not to a per-instance copy.
            monsterDef.AttackDPS *= parentArea.GameController.CurrentRules.MonsterBaseStats.PowerBoostGrowthRate;
            PowerBoostScaleUp(1.01f, 0.2f);
            powerBoostTimer = new SimpleTimer(parentArea.GameController.CurrentRules.MonsterBaseStats.PowerBoostTime, IncreasePower);
            controller.GameScreen.UIController.ShowBossPowerupPopup(monsterDef.Tags.Contains("boss"), bossPowerMultiplier);
        }

        /// <summary>
        /// Grows bossPowerScale, then tweens from the current ScaleY to 0.05 above the new scale
        /// over half the time. ScaleUpTop settles back to the new scale over the other half.
        /// </summary>
        protected void PowerBoostScaleUp(float amount, float time)
        {
            if (powerScaleTween == null)
            {
                powerScaleTween = new SimpleTween();
            }
            powerScaleTween.Stop();
            bossPowerScale *= amount;
            CalculateMonsterScale();
            // SetGraphicScale keeps the mirror sign during the tween.
            powerScaleTween.Init(SetGraphicScale, SimpleTween.EaseLinear, monsterGraphic.ScaleY, monsterScale + 0.05f, time / 2, false);
            powerScaleTween.OnFinish = () => ScaleUpTop(time);
        }

        /// <summary>
        /// Ends the pulse at the computed scale; UpdateScale then recomputes it in case effects
        /// changed meanwhile.
        /// </summary>
        protected void ScaleUpTop(float time)
        {
            powerScaleTween = new SimpleTween(SetGraphicScale, SimpleTween.EaseLinear, monsterGraphic.ScaleY, monsterScale, time / 2, false);
            powerScaleTween.OnFinish = UpdateScale;
        }

        /// <summary>
        /// Adds the slowed overlay only if none exists. Because FindOverlay matches on def, bottom
        /// flag and scale, HideSlowedAnimation must pass the same bottom flag and scale of 2.
        /// </summary>
        public void ShowSlowedAnimation()
        {
            if (FindOverlay(slowedDef, true, 2, false) == null)
            {
                AddOverlayGraphic(slowedDef, true, 2);
            }
        }

        public void HideSlowedAnimation()
        {
            RemoveOverlayGraphic(slowedDef, true, 2);
        }

        /// <summary>
        /// The graphic last used by ShowStunnedAnimation, so StunDone removes the same one.
        /// </summary>
        private GraphicDef lastStunGraphic;

        /// <summary>
        /// Uses the default stun graphic unless a custom id is given. An existing matching overlay
        /// is not counted a second time.
        /// </summary>
        private void ShowStunnedAnimation(int? stunGraphic=null)
        {
            lastStunGraphic = stunnedDef;
            if (stunGraphic.HasValue)
                lastStunGraphic = GraphicFactory.Instance.GetGraphicDefByID(stunGraphic.Value);
            if (FindOverlay(lastStunGraphic, false, 1, false) == null)
            {
                AddOverlayGraphic(lastStunGraphic);
            }
        }

        /// <summary>
        /// Clears the stun, releases its pause and removes the stun overlay.
        /// </summary>
        private void StunDone()
        {
            stunned = false;
            Resume();
            RemoveOverlayGraphic(lastStunGraphic);
        }

        public void SetPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Only while walking and not pushed back: it rebuilds the path from the new spawn to x =
        /// -100 and keeps the share already travelled. With an old spawn X of 1700 and X 800: 1 -
        /// |(-100 - 800)/(1700 + 100)| = 1 - 0.5 = 0.5.
        /// </summary>
        public void UpdateSpawnPosition(int spawnX, int spawnY)
        {
            int oldX = this.spawnX;

            // Outside those conditions the stored spawn point is left unchanged too.
            if (!movePath.Complete && !inPushBack)
            {
                this.spawnX = spawnX;
                this.spawnY = spawnY;

                // The progress is measured against the old spawn X, before the new path replaces
                // it.
                var perc = 1.0f - Math.Max(0, Math.Min(1, Math.Abs((-100 - X) / (oldX + 100))));

                movePath.Clear();
                int x = -100;
                int y = spawnY;
                movePath.AddNode(new Vector2(spawnX, spawnY));
                movePath.AddNode(new Vector2(x, y));
                movePath.PercentAlongPath = perc;
            }
        }

        public void SetSpawn(int? newSpawnX = null, int? newSpawnY = null)
        {
            if (newSpawnX.HasValue) spawnX = newSpawnX.Value;
            if (newSpawnY.HasValue) spawnY = newSpawnY.Value;
        }

        /// <summary>
        /// Clears pushback, sets the target and replaces the path's completion action. Passing no
        /// callback removes any earlier one.
        /// </summary>
        public void WalkTo(int x, int y, Action<Monster> onComplete = null, float? tempMoveSpeed = null, string animation = "walk")
        {
            inPushBack = false;
            SetTarget(x, y, tempMoveSpeed, animation);
            Action action = null;
            if (onComplete != null)
            {
                action = () => onComplete(this);
            }
            // The action is set after SetTarget has cleared and rebuilt the path.
            movePath.OnComplete = action;
        }

        /// <summary>
        /// Walks toward x = -100 at the spawn height, past the screen's left edge.
        /// </summary>
        public void SetDefaultWalkTarget()
        {
            inPushBack = false;
            int x = -100;
            int y = spawnY;
            SetTarget(x, y, null);
        }

        public string CurrentAnimationName
        {
            get { return currentAnimationName; }
        }

        public Action OnSequenceChanged;

        /// <summary>
        /// lastWalkAnimation is the animation to resume after an idle caused by blocking or
        /// arrival. currentAnimationName is the logical state that most checks read.
        /// </summary>
        private string lastWalkAnimation = "walk";

        private string currentAnimationName = "walk";

        /// <summary>
        /// Switches the logical animation and graphic sequence. Unless override is set, a heavily
        /// hit monster keeps shooting, and a ranged attack with projectiles still pending refuses
        /// other animations while the monster is alive; otherwise that attack is ended first.
        /// Leaving attack or shoot checks DieAfterDamageHero, and leaving "hit" with negative
        /// health runs Killed. Animations that cannot finish on their own set done.
        /// </summary>
        public void SetAnimation(string name, bool overrideAnimationHandling = false)
        {
            // Static monsters never play their walk sequence.
            if (name == "walk" && IsStaticMonster)
            {
                name = "idle";
            }

            bool done = false;
            if (!overrideAnimationHandling)
            {
                // After more than 25 hits, a hit reaction no longer interrupts shooting.
                if (HitCount > StunsAllowed && currentAnimationName == "shoot" && name == "hit")
                {
                    return;
                }
                // While projectiles are pending, a living monster stays in "shoot"; otherwise the
                // attack is ended before switching.
                if (currentAnimationName == "shoot" && MonsterDef.Attack != null && MonsterDef.Attack.Active && name != "shoot")
                {
                    if (IsAlive && projectilesLeft > 0)
                    {
                        return;
                    }
                    EndRangedAttack();
                }
            }

            // Leaving an attack is the point where DieAfterDamageHero monsters die.
            if ((currentAnimationName == "shoot" && name != "shoot") ||
                (currentAnimationName == "attack" && name != "attack"))
            {
                CheckDieAfterDamageHero();
            }
            else if (currentAnimationName == "hit" && health < 0)
            {
                // Death deferred by the "hit" animation is applied when the animation is replaced.
                Killed(lastAttackedByHero);
            }

            currentAnimationName = name;
            switch (name)
            {
                case "idle":
                    monsterGraphic.SetSequence(monsterDef.AnimationFrames.Idle); 
                    if (OnSequenceChanged != null)
                        OnSequenceChanged();
                    if (stunned)
                    {
                        monsterGraphic.gotoAndStop(1);
                    }
                    else
                    {
                        monsterGraphic.gotoAndPlay(1, Drawable.PlayMode.Forwards);
                    }
                    monsterGraphic.StopAtEnd = false;
                    if (particles != null)
                    {
                        particles.Deactivate();
                    }
                    break;
                case "walk":
                    lastWalkAnimation = "walk";
                    monsterGraphic.SetSequence(monsterDef.AnimationFrames.Walk);
                    if (OnSequenceChanged != null)
                        OnSequenceChanged();
                    if (stunned)
                    {
                        monsterGraphic.gotoAndStop(1);
                    }
                    else
                    {
                        monsterGraphic.gotoAndPlay(1, Drawable.PlayMode.Forwards);
                    }
                    monsterGraphic.StopAtEnd = false;
                    // A single-frame walk graphic gets a procedural wobble instead.
                    if (monsterGraphic.TotalFrames == 1)
                    {
                        WobbleWalk();
                    }
                    break;
                case "attack":
                    // A def attack sequence missing from the graphic is treated as an attack that
                    // finished at once.
                    if (monsterGraphic.NumSequences() > monsterDef.AnimationFrames.Attack)
                    {
                        monsterGraphic.SetSequence(monsterDef.AnimationFrames.Attack);
                        if (OnSequenceChanged != null)
                            OnSequenceChanged();
                        monsterGraphic.gotoAndPlay(1, Drawable.PlayMode.Forwards);
                        monsterGraphic.StopAtEnd = true;
                        done = (monsterGraphic.TotalFrames == 1);
                    }
                    else
                    {
                        done = true;
                    }
                    if (particles != null)
                    {
                        particles.Deactivate();
                    }
                    break;
                case "shoot":
                    if (monsterGraphic.NumSequences() > monsterDef.AnimationFrames.Attack)
                    {
                        monsterGraphic.SetSequence(monsterDef.AnimationFrames.Attack);
                        if (OnSequenceChanged != null)
                            OnSequenceChanged();
                        monsterGraphic.gotoAndPlay(1, Drawable.PlayMode.Forwards);
                        monsterGraphic.StopAtEnd = true;
                        // The shoot frame is clamped to the last frame: with 10 frames and
                        // ShootFrame 12, projectiles fire at frame 9.
                        int shootFrame = Math.Min(monsterGraphic.TotalFrames - 1, monsterDef.ShootFrame);
                        projectilesFired = 0;
                        // Single-frame graphics fire at once and rely on the fallback timer to
                        // finish.
                        if (monsterGraphic.TotalFrames == 1 || monsterGraphic.TotalFrames - 1 < shootFrame)
                        {
                            AnimationFireFrame(null);
                            done = true;
                        }
                        else
                        {
                            monsterGraphic.SetFrameEvent(monsterDef.AnimationFrames.Attack, shootFrame,
                                AnimationFireFrame, false);
                        }
                    }
                    else
                    {
                        done = true;
                        AnimationFireFrame(null);
                    }
                    if (particles != null)
                    {
                        particles.Deactivate();
                    }

                    break;
                case "hit":
                    if (monsterGraphic.NumSequences() > monsterDef.AnimationFrames.GetHit)
                    {
                        monsterGraphic.SetSequence(monsterDef.AnimationFrames.GetHit);
                        if (OnSequenceChanged != null)
                            OnSequenceChanged();
                        monsterGraphic.gotoAndPlay(1, Drawable.PlayMode.Forwards);
                        monsterGraphic.StopAtEnd = true;
                        if (monsterGraphic.TotalFrames == 1)
                        {
                            done = true;
                        }
                    }
                    else
                    {
                        done = true;
                    }
                    if (particles != null)
                    {
                        particles.Deactivate();
                    }
                    break;
                case "die":
                    monsterGraphic.SetSequence(monsterDef.AnimationFrames.KOed);
                    if (OnSequenceChanged != null)
                        OnSequenceChanged();
                    monsterGraphic.gotoAndPlay(1, Drawable.PlayMode.Forwards);
                    monsterGraphic.StopAtEnd = true;
                    if (particles != null)
                    {
                        particles.Deactivate();
                    }
                    break;
            }
            // Animations that never complete by themselves are finished by a one-second fallback
            // timer.
            if (done)
            {
                missingAnimationTimer.Start(1, () => CurrentAnimationCompleted(null));
            }
        }

        /// <summary>
        /// For DieAfterDamageHero defs it zeroes health and dies with an empty killing blow and the
        /// def's special death graphic.
        /// </summary>
        public void CheckDieAfterDamageHero()
        {
            if (monsterDef.DieAfterDamageHero)
            {
                health = 0;
                healthBar.SetHealth(0, true);
                Killed(new LastHitInfo(), monsterDef.DieAfterDamageGraphicID);
            }
        }

        /// <summary>
        /// Fallback completion for animations that are missing or have a single frame; see
        /// SetAnimation.
        /// </summary>
        private SimpleTimer missingAnimationTimer = new SimpleTimer();

        /// <summary>
        /// Called when the last pause is released; forceRestart also restarts "idle", so a paused
        /// idle resumes playing.
        /// </summary>
        public void ResumeAnimation()
        {
            CurrentAnimationCompleted(true);
        }

        private void CurrentAnimationCompleted(Drawable obj)
        {
            CurrentAnimationCompleted(false);
        }

        private void CurrentAnimationCompleted()
        {
            CurrentAnimationCompleted(false);
        }

        /// <summary>
        /// Chooses the next animation when one ends: attack goes to idle, shoot to walk or idle
        /// depending on the ranged distance, hit to idle when in range and otherwise to walk, and
        /// walk loops. A lethal "hit" runs Killed first. Stunned, dead or inactive monsters stay
        /// put.
        /// </summary>
        private void CurrentAnimationCompleted(bool forceRestart)
        {
            // Health at or below zero during "hit" is the death deferred by DamageMonster.
            if (currentAnimationName == "hit" && health <= 0)
            {
                Killed(lastAttackedByHero);
            }

            if (stunned)
            {
                return;
            }

            // After Killed sets health to -1, no further animations are chosen here.
            if (health < 0)
            {
                return;
            }

            if (!Active)
            {
                return;
            }

            switch (currentAnimationName)
            {
                case "attack":
                    SetAnimation("idle");
                    break;
                // The override flag skips the shoot guard in SetAnimation, since the attack has
                // already played out.
                case "shoot":
                    if (!atMinRangedDistance)
                    {
                        SetAnimation("walk", true);
                    }
                    else
                    {
                        SetAnimation("idle", true);
                    }
                    break;
                // A melee monster in range, or a ranged one at its distance, goes idle; otherwise
                // it walks on.
                case "hit":
                    if ((isInRangeOfAttackTarget && !MonsterDef.IsRanged) || (MonsterDef.IsRanged && atMinRangedDistance))
                    {
                        SetAnimation("idle");
                    }
                    else
                    {
                        SetAnimation("walk");
                    }
                    break;
                case "walk":
                    SetAnimation("walk");
                    break;
                case "idle":
                    if (forceRestart)
                    {
                        SetAnimation("idle");
                    }
                    break;
            }
        }

        #endregion

        #region Movement

        /// <summary>
        /// Always clears the path, so a static monster is left with an empty path and its animation
        /// unchanged. Otherwise it builds a straight two-node path from the current position,
        /// starts the given animation and sets or clears the temporary speed.
        /// </summary>
        public void SetTarget(int x, int y, float? tempMoveSpeed = null, string animation = "walk")
        {
            movePath.Clear();
            // The animation and temporary speed are left unchanged for static monsters.
            if (IsStaticMonster)
            {
                return;
            }
            movePath.AddNode(new Vector2(X, Y));
            movePath.AddNode(new Vector2(x, y));
            SetAnimation(animation);
            this.tempMoveSpeed = tempMoveSpeed;
        }

        #endregion

        #region Dead and Effect stuff

        /// <summary>
        /// Area-level effects registered by Activate, which Deactivate must unregister.
        /// </summary>
        private List<AdditionalMonsterEffects> otherMonsterEffects = new List<AdditionalMonsterEffects>();

        /// <summary>
        /// Ends this life. It clears alive state, stops tweens and timers, drops callbacks and
        /// subscriptions, and clears effect keys. Rule effects are unapplied unless they persist
        /// after death. Overlays, extra layers and special handlers go back to their pools, and
        /// OnDeactivate fires last.
        /// </summary>
        public void Deactivate()
        {
            ClearAliveInfo();

            OnSequenceChanged = null;
            if (wobbleWalkTween != null)
                wobbleWalkTween.Stop();
            if (powerScaleTween != null)
                powerScaleTween.Stop();
            if (powerBoostTimer != null)
                powerBoostTimer.Stop();

            // Only the speed callback is removed here; the effect keys are cleared just below.
            effects.RemoveCallback("monster_speed_mod", MonsterSpeedEffectCallback);
            effects.EffectKeyAmountChanged -= EffectKeyAmountChanged;
            if (particles != null)
            {
                particles.Deactivate();
            }
            active = false;
            eventOrder = -1;
            effects.EffectKeyAdded -= CheckEffectAddedForOverlay;
            effects.EffectKeyRemoved -= CheckEffectRemovedForOverlay;
            effects.Parent = null;
            effects.ClearEffectKeys();
            if (undeadTimer != null)
                undeadTimer.Stop();
            RemoveUndeadOverlay();
            // Unsubscribes under the same condition Activate used to subscribe.
            if (monsterDef.WaitForMonsterDeath != null)
            {
                controller.ActiveCampaignData.EventDispatcher.MonsterKilled -= CheckWaitingMonsterKilled;
            }
            waitingMonsterKilled = null;

            if (monsterEffects != null)
            {
                foreach (Pair<MonsterEffect, Effect> monsterEffect in monsterEffects)
                {
                    MonsterEffect monsterEffectInstance = monsterEffect.First;
                    // A persisting effect is unapplied, given the persist time, re-sourced to a
                    // generic "Monster" source and applied again, so it outlives this monster.
                    if (monsterEffectInstance.PersistAfterDeathSeconds.HasValue)
                    {
                        Effect eff = monsterEffect.Second;
                        eff.UnApply();
                        eff.SetEffectTime(monsterEffect.First.PersistAfterDeathSeconds.Value);
                        eff.UpdateSource(new SimpleEffectSource("Monster"));
                        eff.CheckRequirementsAndApply();
                        eff.RemoveOnFinish();
                    }
                    else
                    {
                        monsterEffect.Second.UnApply();
                    }
                }
                monsterEffects.Clear();
            }

            foreach (AdditionalMonsterEffects monsterEffect in otherMonsterEffects)
            {
                parentArea.RemoveAdditionalMonsterEffects(this, monsterEffect);
            }
            otherMonsterEffects.Clear();
            // RemoveOverlay is called without list removal because the list is being enumerated;
            // it is cleared afterwards.
            foreach (MonsterOverlay monsterOverlayGraphic in overlayGraphics)
            {
                RemoveOverlay(monsterOverlayGraphic, false);
            }
            overlayGraphics.Clear();
            if (additionalLayers != null)
            {
                foreach (MonsterAdditionalGraphicLayer layer in additionalLayers.Values)
                {
                    layer.Clear();
                    layer.RemoveFromParent();
                    additionalLayerPool.ReturnObject(layer);
                }
                additionalLayers.Clear();
            }
            if (cancelEffectsTimer != null)
                cancelEffectsTimer.Stop();

            // Removing a handler that was never added is harmless for C# events, so this runs
            // unconditionally.
            controller.ActiveCampaignData.EventDispatcher.AllHeroesKilled -= AllHeroesKilledForWalk;
            RemoveAllSpecialAttackHandlers();

            if (activeGraphicEffects != null)
                activeGraphicEffects.Clear();
            specialAbilityHandler = null;
            if (isMouseOn)
            {
                BringToFront(false);
            }
            controller.GameScreen.UIController.HideBossPowerupPopup();
            OnMonsterHit = null;

            // Fires after the teardown, so listeners see an inactive monster.
            if (OnDeactivate != null)
                OnDeactivate(this);
        }

        #endregion

        #region Damage and death Stuff

        /// <summary>
        /// The sum of all damage this life. SetAliveInfo resets it.
        /// </summary>
        private double totalDamageTaken;
        /// <summary>
        /// Receives the damage source for every hit with unique hits. Deactivate clears it.
        /// </summary>
        public Action<IEffectSource> OnMonsterHit;
        /// <summary>
        /// Updated on every DamageMonster call and passed to the deferred Killed calls.
        /// </summary>
        private LastHitInfo lastAttackedByHero;

        /// <summary>
        /// Applies one hit and returns true only when this call leaves health at zero or below.
        /// Health types change the rules: HitsBased counts unique hits instead of damage,
        /// ArmorBased ignores clicks and loses at most one armor chunk per call. Effects may scale
        /// the damage, add bonus DPS damage, raise click damage to a floor, and trigger effects on
        /// the attacker or the monster.
        /// </summary>
        public bool DamageMonster(double amount, MonsterDamageCategory damageType, int numUniqueHits, IEffectSource source = null, bool popDamage = true, CustomDamagePopup? customPopup = null)
        {
            // An unattackable monster rejects the hit before any bookkeeping, so
            // lastAttackedByHero is not updated.
            if (!Attackable)
            {
                return false;
            }

            // The same source is examined as a hero, an attack, a chained attack and an attack
            // instance; whichever applies is non-null.
            var hero = source.GetThisAs<Hero>();
            var attackDef = source.GetThisAs<AttackDef>();
            var chainedAttack = source.GetThisAs<HeroAttackInstance.ChainedAttackDef>();
            var chainedAttackDef = chainedAttack == null ? null : chainedAttack.AttackDef;
            var attackInstance = source.GetThisAs<HeroAttackInstance>();
            if (damageType == MonsterDamageCategory.Click)
            {
                controller.TutorialEvents.FireMonsterClicked();
            }

            // The last attacker is recorded even when the hit deals no damage.
            lastAttackedByHero = new LastHitInfo() { Hero = hero, AttackDef = attackDef, ActiveChainedAttack = chainedAttackDef};

            // health >= 0 accepts a monster at exactly 0 but rejects one at -1 after Killed.
            bool takesDamage = !indestructible && health >= 0 && active;
            if (ClickDamageOnly && damageType != MonsterDamageCategory.Click)
            {
                takesDamage = false;
            }
            // Armor monsters ignore clicks completely.
            if (damageType == MonsterDamageCategory.Click && monsterDef.HealthType == MonsterDef.MonsterHealthType.ArmorBased)
            {
                takesDamage = false;
            }

            if (takesDamage)
            {
                // The effect modifier is applied before the health type replaces amount, so it
                // does not change a HitsBased hit count.
                amount *= GetTakeDamageMod(attackDef, chainedAttackDef);

                double additionalDPSDamage = 0;
                if (damageType == MonsterDamageCategory.DPS)
                {
                    var queryParams = new EffectKeyQueryParams(controller);
                    foreach (var effectKey in effects.GetEffectsByKey("per_attack_additional_global_dps_percent", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                    {
                        var sourceAttack = effectKey.Source.GetThisAs<AttackDef>();
                        if (sourceAttack != null)
                        {
                            // Each key with an attack source adds one extra hit to a HitsBased
                            // monster that was hit at least once. Otherwise it adds bonus damage
                            // equal to percent/100 × base cooldown × the campaign's attack-based
                            // DPS: 50%, a cooldown of 2 and DPS 1000 give 1000.
                            if (monsterDef.HealthType == MonsterDef.MonsterHealthType.HitsBased)
                            {
                                if (numUniqueHits > 0)
                                {
                                    numUniqueHits++;
                                }
                            }
                            else
                            {
                                var amt = effectKey.GetDefaultComputedAmount() / 100 * sourceAttack.GetBaseCooldownTimeForDamage(controller.ActiveCampaignData) *
                                          controller.ActiveCampaignData.AttackBasedDPS;
                                additionalDPSDamage += amt;
                            }
                        }
                    }
                }

                // HitsBased monsters lose one health per unique hit, whatever the raw damage.
                if (monsterDef.HealthType == MonsterDef.MonsterHealthType.HitsBased)
                {
                    amount = numUniqueHits;
                }
                // Armor only breaks from real hits; damage with no unique hits does nothing.
                if (monsterDef.HealthType == MonsterDef.MonsterHealthType.ArmorBased && numUniqueHits <= 0)
                {
                    amount = 0;
                }

                if (numUniqueHits > 0)
                {
                    // EffectsWhenHit apply only the first time a given attack instance hits this
                    // monster.
                    if (attackInstance == null || !attackInstance.HasAttackHit(targetReference))
                    {
                        if (monsterDef.EffectsWhenHit != null && hero != null)
                        {
                            foreach (var effectDef in monsterDef.EffectsWhenHit)
                            {
                                var effectInstance = new Effect(controller, this, effectDef, hero);
                                effectInstance.OverrideOwnerName(monsterDef.Name);
                                effectInstance.RemoveOnFinish();
                                effectInstance.CheckRequirementsAndApply();
                            }
                        }
                    }
                }

                if (numUniqueHits > 0 && OnMonsterHit != null)
                {
                    OnMonsterHit(source);
                }

                if (amount > 0 || additionalDPSDamage > 0)
                {
                    // The armor count before the hit, to tell whether a chunk broke.
                    var preArmor = armorLeft;
                    if (damageType == MonsterDamageCategory.Click)
                    {
                        var queryParams = new EffectKeyQueryParams(controller);
                        // Click damage is raised to at least this percentage of max health: 1% of
                        // 10000 gives a floor of 100.
                        foreach (var effectKey in controller.ActiveCampaignData.EffectKeys.GetEffectsByKey("click_damage_percent_max_health", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                        {
                            var damClick = effectKey.GetDefaultComputedAmount()/100;
                            if (amount < monsterDef.MaxHealth*damClick)
                            {
                                amount = monsterDef.MaxHealth*damClick;
                            }
                        }
                        // Click damage is also raised to at least this many seconds of the
                        // campaign's attack-based DPS.
                        foreach (var effectKey in controller.ActiveCampaignData.EffectKeys.GetEffectsByKey("click_damage_seconds_global_dps", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                        {
                            var damClick = effectKey.GetDefaultComputedAmount();
                            if (amount < controller.ActiveCampaignData.AttackBasedDPS*damClick)
                            {
                                amount = controller.ActiveCampaignData.AttackBasedDPS*damClick;
                            }
                        }
                    }

                    health -= amount + additionalDPSDamage;
                    if (monsterDef.HealthType == MonsterDef.MonsterHealthType.ArmorBased)
                    {

                        //can't do more damage if you are already past the armor point
                        //its 'base health' if you will
                        var baseHealth = monsterDef.MaxHealth/armorTotal;
                        // Health cannot drop below the next chunk boundary. With MaxHealth 1000
                        // and 10 chunks, each chunk is 100; at 10 chunks left the boundary is 900,
                        // so a 250 hit leaves 900 and 9 chunks. On the last chunk the boundary is
                        // 0.
                        var nextArmorHealth = baseHealth*Math.Max(0, armorLeft - 1);
                        if (health < nextArmorHealth)
                        {
                            health = nextArmorHealth;
                            armorLeft = Math.Max(0, armorLeft - 1);
                        }
                    }

                    // The total includes damage cut off by the armor clamp.
                    totalDamageTaken += amount + additionalDPSDamage;
                    double displayedHealth = health;
                    // Armor bars show whole chunks. A damaging hit that broke no chunk wiggles the
                    // bar instead.
                    if (monsterDef.HealthType == MonsterDef.MonsterHealthType.ArmorBased)
                    {
                        displayedHealth = armorLeft*(monsterDef.MaxHealth/armorTotal);

                        if (amount + additionalDPSDamage > 0 && armorLeft == preArmor)
                        {
                            healthBar.ChunkWiggle();
                        }
                    }

                    healthBar.SetHealth(displayedHealth, true);
                    PositionHealthBar();

                    // HitsBased monsters never show damage numbers; bonus DPS damage gets its own
                    // reddish popup 0.4 s later.
                    if (popDamage && monsterDef.HealthType != MonsterDef.MonsterHealthType.HitsBased)
                    {
                        if (amount > 0)
                        {
                            if (customPopup.HasValue)
                            {
                                PopCustomDamageText(amount, customPopup.Value.Color, customPopup.Value.CustomGraphic);
                            }
                            else
                            {
                                PopDamageText(amount, damageType);
                            }
                        }
                        if (additionalDPSDamage > 0)
                        {
                            PopCustomDamageText(additionalDPSDamage, new Color(1f, .3f, .3f), null, 0.4f);
                        }
                    }

                    // Surviving clicks apply effect_on_clicked_monster effects to this monster,
                    // optionally with a time-stack type from the data.
                    if (health > 0 && damageType == MonsterDamageCategory.Click)
                    {
                        foreach (EffectKey effectKey in effects.GetEffectsByKey("effect_on_clicked_monster", EffectKeyCollection.ParentMode.IncludeParents, null))
                        {
                            var effectData = SafeRead.DictStrObj(effectKey.Data, "effect");
                            var effDef = EffectDef.GetEffectDefFromString(null, effectData);
                            var e = new Effect(controller, new SimpleEffectSource("clicking on this monster"), effDef, this);
                            e.OverrideOwnerName("Clicking");
                            if (effectData.ContainsKey("time_stack_type"))
                            {
                                e.SetEffectTimeStack(EffectKeyDef.GetTimeStackType(SafeRead.GetString(effectData, "time_stack_type")));
                            }
                            e.RemoveOnFinish();
                            e.CheckRequirementsAndApply();
                        }
                    }
                }
                // Any accepted hit, even one dealing zero damage, cancels start-only properties.
                CancelAtStartOnlyProperties();
                if (health <= 0)
                {
                    // During "hit" the death is left to the hit-animation completion or to
                    // MonsterHitEffectScaleFinished; this call still returns true.
                    if (currentAnimationName != "hit")
                    {
                        Killed(lastAttackedByHero);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets health to -1 directly, with an empty killing blow. It skips the Attackable and
        /// indestructible checks. The popup shows the health removed as damage.
        /// </summary>
        public void KillMonster(bool popDamage = true)
        {
            lastAttackedByHero = new LastHitInfo();
            var amount = health;
            // -1 rather than 0 matches the dead marker used by Killed.
            health = -1;
            totalDamageTaken += amount;
            healthBar.SetHealth(health, true);

            if (popDamage && monsterDef.HealthType != MonsterDef.MonsterHealthType.HitsBased)
            {
                PopDamageText(amount, MonsterDamageCategory.Other);
            }
            CancelAtStartOnlyProperties();
            if (health <= 0 && currentAnimationName != "hit")
            {
                Killed(lastAttackedByHero);
            }
        }

        /// <summary>
        /// HitsBased and ArmorBased monsters ignore heals unless forced. Health is capped at
        /// MaxHealth, and the popup shows the actual gain: health 80, max 100 and a heal of 50 show
        /// "+20".
        /// </summary>
        public void HealMonster(double amount, bool popText = false, bool force = false)
        {
            if (monsterDef.HealthType == MonsterDef.MonsterHealthType.HitsBased && !force)
            {
                return;
            }
            if (monsterDef.HealthType == MonsterDef.MonsterHealthType.ArmorBased && !force)
            {
                return;
            }
            var lastHealth = health;
            // The cap applies to forced heals as well.
            health = Math.Min(monsterDef.MaxHealth, health + amount);
            healthBar.SetHealth(health, false);
            if (lastHealth < health && popText)
            {
                PopCustomDamageText("+" + (health - lastHealth), Color.green, null);
            }
        }

        /// <summary>
        /// Multiplies a base of 1 by the monster_take_damage_mod chain and by each matching bonus
        /// key. Two +50% keys give 1.5 × 1.5 = 2.25. The keys cover listed attack ids, being
        /// affected by a given effect, being damaged, attacking a hero, and the chained attack's
        /// damage types; decrease_monster_damage_from multiplies by 1 - percent.
        /// </summary>
        public double GetTakeDamageMod(AttackDef sourceAttack = null, AttackDef chainedSourceAttack = null)
        {
            double mod = effects.GetEffectChainValue("monster_take_damage_mod", 1, new EffectKeyQueryParams(parentArea.GameController));
            var queryParams = new EffectKeyQueryParams(controller);
            foreach (var effectKey in effects.GetEffectsByKey("increase_monster_damage_if_from_attacks", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
            {
                // The chained attack id is compared by default; use_chained_attack false switches
                // to the direct attack.
                int? heroAttackForComparison = chainedSourceAttack == null ? null : (int?)chainedSourceAttack.ID;
                // Only an explicit false switches the source; a missing key keeps the chained
                // attack.
                if (effectKey.Data.ContainsKey("use_chained_attack") && !SafeRead.Bool(effectKey.Data, "use_chained_attack"))
                {
                    heroAttackForComparison = sourceAttack == null ? null : (int?)sourceAttack.ID;
                }
                if (heroAttackForComparison.HasValue && effectKey.Data.ContainsKey("attack_ids") && SafeRead.ListInt(effectKey.Data, "attack_ids").Contains(heroAttackForComparison.Value))
                {
                    mod *= 1 + effectKey.GetDefaultComputedAmount() / 100;
                }
            }
            // The monster counts as affected when any key it carries came from an effect with the
            // given effect_id.
            foreach (var effectKey in effects.GetEffectsByKey("increase_monster_damage_if_affected_by", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
            {
                var id = SafeRead.Int(effectKey.Data, "effect_id");
                var def = CrusadersGameDataSet.Instance.GetEffectDefByID(id);
                bool affected = false;
                if (def != null)
                {
                    foreach (EffectKeyParams key in def.EffectKeyParams)
                    {
                        foreach (var key2 in effects.GetEffectsByKey(key.Def.Key, EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                        {
                            if (key2.ParentEffect.Def.ID == id)
                            {
                                affected = true;
                                break;
                            }
                        }
                        if (affected)
                            break;
                    }
                }
                if (affected)
                {
                    mod *= 1 + effectKey.GetDefaultComputedAmount() / 100;
                }
            }
            // This bonus only applies after the monster has lost some health.
            if (health < monsterDef.MaxHealth)
            {
                foreach (var effectKey in effects.GetEffectsByKey("increase_monster_damage_when_damaged", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                {
                    mod *= 1 + effectKey.GetDefaultComputedAmount() / 100;
                }
            }
            // Whether this monster is attacking a slot is computed once, and only if such a key
            // exists.
            bool? isAttackingHero = null;
            foreach (var effectKey in effects.GetEffectsByKey("increase_monster_damage_when_attacking", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
            {
                if (!isAttackingHero.HasValue)
                {
                    isAttackingHero = controller.Formation.Slots.Any(s => s.IsMonsterAttacking(this));
                }
                if (isAttackingHero.Value)
                {
                    mod *= 1 + effectKey.GetDefaultComputedAmount() / 100;
                }
            }
            // Damage-type bonuses and reductions need a chained attack; without one they are
            // skipped.
            if (chainedSourceAttack != null)
            {
                foreach (var effectKey in effects.GetEffectsByKey("increase_monster_damage_from", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                {
                    if (effectKey.Data.ContainsKey("damage_types") &&
                        TagParser.Parse(SafeRead.GetString(effectKey.Data, "damage_types"), chainedSourceAttack.DamageTypes))
                    {
                        mod *= 1 + effectKey.GetDefaultComputedAmount() / 100;
                    }
                }
                foreach (var effectKey in effects.GetEffectsByKey("decrease_monster_damage_from", EffectKeyCollection.ParentMode.IncludeParents, queryParams))
                {
                    if (effectKey.Data.ContainsKey("damage_types") &&
                        TagParser.Parse(SafeRead.GetString(effectKey.Data, "damage_types"), chainedSourceAttack.DamageTypes))
                    {
                        mod *= 1 - effectKey.GetDefaultComputedAmount() / 100;
                    }
                }
            }
            return mod;
        }

        public double GetAttackDamageMod()
        {
            return effects.GetEffectChainValue("monster_attack_damage_mod", 1, new EffectKeyQueryParams(parentArea.GameController));
        }

        /// <summary>
        /// Runs once per life; isKilled stops repeats. In order: death rule effects, possible
        /// explosion, target release, spawn-on-death, a random reward effect for the killing hero,
        /// death marking and sound, then either an undead countdown or inactivity. Handlers are
        /// cleared and OnKilled fires last.
        /// </summary>
        public void Killed(LastHitInfo killingBlow, int? specialDeathGraphic=null)
        {
            if (isKilled)
            {
                return;
            }

            // true selects the rule effects that start at death.
            StartEffects(true);
            // Keys missing chance, damage or radius are ignored. chance 10 plus a modifier of 5
            // gives 0.15.
            foreach (EffectKey effectKey in effects.GetEffectsByKey("chance_monster_death_explodes", EffectKeyCollection.ParentMode.IncludeParents, null))
            {
                if (effectKey.Data.ContainsKey("chance") && effectKey.Data.ContainsKey("damage") &&
                    effectKey.Data.ContainsKey("radius"))
                {
                    double chance = SafeRead.Double(effectKey.Data, "chance") +
                                    effects.GetEffectChainValue("monster_explodes_chance_mod", 0, 
                                        new EffectKeyQueryParams(controller));
                    chance /= 100;
                    var roll = Utils.RandomDouble();
                    if (roll <= chance)
                    {
                        // The static depth and count span nested deaths: a victim killed here may
                        // explode in turn. Kills are totalled across the chain, and the event
                        // fires once when the outermost explosion returns.
                        if (inMonsterExplosionChain == 0)
                        {
                            numMonstersExploded = 0;
                        }
                        inMonsterExplosionChain++;
                        double dmg = SafeRead.Double(effectKey.Data, "damage") + 
                            effects.GetEffectChainValue("monster_explodes_damage_mod", 0, 
                                new EffectKeyQueryParams(controller));
                        // Damage is a percentage of this monster's MaxHealth: 20 gives 0.2 ×
                        // MaxHealth to each victim.
                        dmg /= 100;
                        double range = SafeRead.Double(effectKey.Data, "radius");
                        range /= 100;
                        // The radius is a percentage of the play area width: 25 on a 1600 px area
                        // gives 400 px.
                        foreach (Monster monster in
                            parentArea.GetMonstersInRange(X, Y,
                            controller.PlayAreaRect.PlayAreaRect.width * ((float)range)))
                        {
                            // Victims already at zero or below are skipped.
                            if (monster != this && monster.health > 0)
                            {
                                CreateExplosion(monster.X, monster.Y, 0.6f, 0.2f);
                                if (monster.DamageMonster(monsterDef.MaxHealth * dmg, MonsterDamageCategory.Other, 1))
                                {
                                    numMonstersExploded++;
                                }
                            }
                        }
                        CreateExplosion(X, Y);
                        inMonsterExplosionChain--;
                        // The event fires only for the outermost explosion and only if something
                        // was killed.
                        if (inMonsterExplosionChain == 0 && numMonstersExploded > 0)
                        {
                            controller.ActiveCampaignData.EventDispatcher.FireMonsterExplosionKills(numMonstersExploded);
                        }
                    }
                }
            }
            // Releases the slots before spawning, so targeting stops right away.
            RemoveCurrentAttackTarget();

            //Spawn option
            if (monsterDef.SpawnsOnDeath != null && controller.Area.Active)
            {
                // Spawns count monsters, default 1, with optional property overrides. The first
                // appears at the exact death spot and the rest within ±15 px. Each is chained to
                // this monster's generator and skips its spawn transition.
                int count = 1;
                if (monsterDef.SpawnsOnDeath.ContainsKey("monster_id"))
                {
                    int monsterID = SafeRead.Int(monsterDef.SpawnsOnDeath, "monster_id");
                    if (monsterDef.SpawnsOnDeath.ContainsKey("count"))
                    {
                        count = SafeRead.Int(monsterDef.SpawnsOnDeath, "count");
                    }
                    Dictionary<string, object> properties = null;
                    if (monsterDef.SpawnsOnDeath.ContainsKey("properties"))
                    {
                        properties = SafeRead.DictStrObj(monsterDef.SpawnsOnDeath, "properties");
                    }
                    for (int i = 0; i < count; i++)
                    {
                        var spawnDef = controller.ActiveCampaignData.CurrentArea.CreateMonsterDef(monsterID, properties);
                        int curX = (int) X;
                        int curY = (int) Y;
                        // Only copies after the first are jittered.
                        if (i > 0)
                        {
                            curX += (int) (Utils.RandomDouble()*30 - 15);
                            curY += (int) (Utils.RandomDouble()*30 - 15);   
                        }
                        // Activation may return null; the generator link and transition skip only
                        // run on success.
                        var monster = controller.Area.ActivateMonster(spawnDef, monsterGenerator, curX, curY, false);
                        if (monsterGenerator != null && monster != null)
                        {
                            monsterGenerator.AddChainedMonster(this, monster);
                        }
                        if (monster != null)
                        {
                            // Spawned monsters skip the spawn transition and can act at once.
                            monster.DoneTransitioning();
                        }
                    }
                }
            }

            // Gives the killing hero one random effect from the rule's list. A null MonsterIds
            // list applies it to every monster; non-hero kills get nothing.
            var rules = controller.CurrentRules;
            if (rules != null &&
                rules.RandomEffectWhenMonsterKilled.HasValue &&
                rules.RandomEffectWhenMonsterKilled.Value
                    .Effects.Count > 0 && killingBlow.Hero != null)
            {
                // A non-null MonsterIds list restricts the reward to the listed monsters.
                if (rules.RandomEffectWhenMonsterKilled.Value.MonsterIds == null ||
                    rules.RandomEffectWhenMonsterKilled.Value
                        .MonsterIds.Contains(monsterDef.ID))
                {
                    // A uniform index into the effects list.
                    var roll = (int) Math.Floor(
                        Utils.RandomDouble()*rules.RandomEffectWhenMonsterKilled.Value
                            .Effects.Count);
                    var effE = rules.RandomEffectWhenMonsterKilled.Value
                            .Effects[roll];

                    var eff = new Effect(controller, new SimpleEffectSource(monsterDef.Name), 
                        effE, killingBlow.Hero);
                    eff.Owner = killingBlow.Hero;
                    eff.RemoveOnFinish();
                    eff.CheckRequirementsAndApply();
                }
            }
            // -1 marks death. The "health < 0" checks elsewhere rely on it.
            health = -1;
            isKilled = true;
            healthBar.Hide();
            // Plays the def's death sound id if present, otherwise a default id.
            if (monsterDef.Sounds.ContainsKey("death"))
            {
                SoundPlayer.Instance.PlaySound(SafeRead.Int(monsterDef.Sounds, "death"), 0.5f, true);
            }
            else
            {
                SoundPlayer.Instance.PlaySound(12, 0.5f, true);
            }
            bool realDeath = true;
            // Undead monsters clear their alive state and keep active true. The health bar becomes
            // a grey countdown of UndeadRespawnTime, which Update refreshes, with an optional
            // overlay built from the undead_graphic properties. UndeadRespawn restores the monster
            // when the timer ends.
            if (monsterDef.UndeadRespawnTime.HasValue)
            {
                ClearAliveInfo();
                realDeath = false;
                if (monsterDef.Properties.ContainsKey("undead_graphic_id"))
                {
                    double x = 0;
                    if (monsterDef.Properties.ContainsKey("undead_graphic_x"))
                        x = SafeRead.Double(monsterDef.Properties, "undead_graphic_x");
                    double y = 0;
                    if (monsterDef.Properties.ContainsKey("undead_graphic_y"))
                        y = SafeRead.Double(monsterDef.Properties, "undead_graphic_y");
                    double scale = 1;
                    if (monsterDef.Properties.ContainsKey("undead_graphic_scale"))
                        scale = SafeRead.Double(monsterDef.Properties, "undead_graphic_scale");
                    var isBottom = false;
                    if (monsterDef.Properties.ContainsKey("undead_graphic_bottom"))
                    {
                        isBottom = SafeRead.Bool(monsterDef.Properties, "undead_graphic_bottom");   
                    }
                    
                    undeadOverlay = AddOverlayGraphic(GraphicFactory.Instance.GetGraphicDefByID(
                        SafeRead.Int(monsterDef.Properties, "undead_graphic_id")), isBottom, (float)scale, (float)x, (float)y);
                }
                // The bar's maximum is the respawn time, so the bar drains as the timer runs down.
                healthBar.Init(monsterDef, monsterDef.UndeadRespawnTime.Value, null, null, 1,
                    new MonsterHealthBar.InnerBarGraphics() {Bar = "HealthBarDarkGrey", LightBar = "HealthBarDarkGrey"});
                healthBar.Show();
                PositionHealthBar();
                if (undeadTimer == null)
                {
                    undeadTimer = new SimpleTimer();
                }
                // The timer is created once and reused across deaths.
                undeadTimer.Start((float)monsterDef.UndeadRespawnTime.Value, UndeadRespawn);
            }
            else
            {
                // Only a real death makes the monster inactive; Deactivate is still left to other
                // code.
                active = false;
            }
            // Running special attacks are cancelled and pooled whether the death is real or
            // undead.
            RemoveAllSpecialAttackHandlers();
            controller.ActiveCampaignData.EventDispatcher.AllHeroesKilled -= AllHeroesKilledForWalk;
            if (OnKilled != null)
            {
                OnKilled(this, killingBlow, specialDeathGraphic, realDeath);
            }
        }

        /// <summary>
        /// Resets health and the bar, then restarts the live state, without running Activate again.
        /// </summary>
        private void UndeadRespawn()
        {
            SetAliveInfo();
            StartLive();
        }

        /// <summary>
        /// undeadTimer runs the countdown to respawn. undeadOverlay is the overlay shown meanwhile.
        /// </summary>
        private SimpleTimer undeadTimer;
        private MonsterOverlay undeadOverlay;

        private void RemoveUndeadOverlay()
        {
            if (undeadOverlay != null)
            {
                RemoveOverlayGraphic(undeadOverlay);
                undeadOverlay = null;
            }
        }

        /// <summary>
        /// With timerRange above zero, the explosion is delayed by a random time in that range, so
        /// chain explosions do not all pop in the same frame.
        /// </summary>
        private void CreateExplosion(float x, float y, float scale = 1, float timerRange = 0)
        {
            if (timerRange == 0)
            {
                CreateExplosionInternal(x, y, scale);
            }
            else
            {
                // The timer is not stored; creating it is enough to schedule the callback.
                new SimpleTimer((float) Utils.RandomDouble()*timerRange, delegate { CreateExplosionInternal(x, y, scale); });
            }
        }

        /// <summary>
        /// Explosion drawables pooled per graphic name; each one returns itself when its animation
        /// ends.
        /// </summary>
        private static ObjectPool<Drawable, string> explosionGraphics = new ObjectPool<Drawable, string>();
        /// <summary>
        /// Static counters shared across monsters for the explosion chain in Killed.
        /// </summary>
        private static int inMonsterExplosionChain = 0;
        private static int numMonstersExploded = 0;

        /// <summary>
        /// Plays a pooled explosion at the given point, sorted just in front of that Y, on the
        /// CharacterLayer.
        /// </summary>
        private void CreateExplosionInternal(float x, float y, float scale)
        {
            Drawable explosionDrawable = explosionGraphics.GetNextObject("EffectExplosion");
            explosionDrawable.X = x;
            explosionDrawable.Y = y;
            explosionDrawable.ScaleX = explosionDrawable.ScaleY = scale;
            explosionDrawable.StopAtEnd = true;
            explosionDrawable.AnimationCompleted = delegate(Drawable d)
                {
                    d.RemoveFromParent();
                    explosionGraphics.ReturnObject(d);
                };
            explosionDrawable.Z = y + 1;
            explosionDrawable.gotoAndPlay(1, Drawable.PlayMode.Forwards);
            controller.GameScreen.CharacterLayer.addChild(explosionDrawable);
        }

        /// <summary>
        /// One-shot: the first call drops start-only properties that have no removal timer and
        /// stops the delayed cancel timer. Permanent ClickDamageOnly and Indestructible flags from
        /// the def stay.
        /// </summary>
        private void CancelAtStartOnlyProperties()
        {
            if (hasCancelableEffects)
            {
                hasCancelableEffects = false;
                if (cancelEffectsTimer != null)
                    cancelEffectsTimer.Stop();
                // Only the start-only variant is cleared; permanent ClickDamageOnly stays.
                if (clickDamageOnly && monsterDef.StartClickDamageOnly)
                {
                    clickDamageOnly = false;
                }
                if (invisible && monsterDef.StartInvisible && !monsterDef.RemoveInvisibleTimer.HasValue)
                {
                    RemoveInvisibility();
                }
                if (indestructible && monsterDef.StartIndestructible && !monsterDef.RemoveIndestructibleTimer.HasValue)
                {
                    RemoveIndestructibility();
                }
            }
        }

        /// <summary>
        /// Shows the graphic and health bar again. Overlays created while invisible were never
        /// added, so they are added now, only when the monster really was invisible.
        /// </summary>
        private void RemoveInvisibility()
        {
            var wasInvisible = invisible;
            if (removeInvisibleTimer != null)
                removeInvisibleTimer.Stop();
            invisible = false;
            addChild(monsterGraphic);
            addChild(healthBar);
            // Guarding on the earlier state keeps overlays from being added twice.
            if (wasInvisible)
            {
                foreach (MonsterOverlay monsterOverlayGraphic in overlayGraphics)
                {
                    AddChildOverlay(monsterOverlayGraphic);
                }
            }
        }

        /// <summary>
        /// Stops the removal timer too, so the timer cannot fire again after an early cancel.
        /// </summary>
        private void RemoveIndestructibility()
        {
            if (removeIndestructibleTimer != null)
                removeIndestructibleTimer.Stop();
            indestructible = false;
        }

        /// <summary>
        /// Releases the slots and clears the range flags only if targets are held.
        /// </summary>
        private void RemoveCurrentAttackTarget()
        {
            if (currentAttackTargets.HasTargets)
            {
                currentAttackTargets.Clear();
                isInRangeOfAttackTarget = false;
                atMinRangedDistance = false;
            }
        }

        #endregion

        #region PushBack

        public bool InPushBack { get { return inPushBack; } }

        /// <summary>
        /// Ignored during spawn transition and for static monsters. Otherwise it drops targets and
        /// walks amount px along X, with a random Y shift of ±30, at speed 800; a negative amount
        /// pushes left.
        /// </summary>
        public void PushBack(float amount)
        {
            if (transitioning)
                return;

            if (IsStaticMonster)
                return;

            inPushBack = true;
            RemoveCurrentAttackTarget();
            // The random term gives a Y shift between -30 and +30.
            SetTarget((int)(X + amount), (int)(Y - 30 + Utils.RandomDouble() * 60), 800);
        }

        #endregion

        #region MonsterOverlays

        /// <summary>
        /// Overlay drawables pooled across all monsters.
        /// </summary>
        private static ObjectPool<Drawable> overlayGraphicPool = new ObjectPool<Drawable>();

        /// <summary>
        /// The gamepad selection overlay. On console it shows at unselectedAlpha until
        /// OnGamepadSelectionChanged selects it.
        /// </summary>
        private GraphicDef selectDef = GraphicFactory.Instance.GetGraphicDefByName("MonsterSelect");
        private bool selected;
        private float unselectedAlpha = 0.5f;

        /// <summary>
        /// Shows an effect's overlay when the data has active_graphic_id. Two cases are skipped:
        /// if_monster_has_tag keys whose tag this monster lacks, and the party-damage key handled
        /// in Update. A change_monster_graphic_id key swaps the graphic until the key is removed.
        /// </summary>
        private void CheckEffectAddedForOverlay(EffectKeyCollection collection, EffectKey effect)
        {
            if (effect.Data.ContainsKey("active_graphic_id"))
            {
                bool showOverlay = true;
                // A tag-conditional key has no effect on monsters without the tag, so its overlay
                // is not shown.
                if (effect.ParentEffectKeyHandler.Def.AmountFuncName == "if_monster_has_tag"
                    && !monsterDef.Tags.Contains(SafeRead.GetString(effect.Data, "tag")))
                {
                    showOverlay = false;
                }
                // This key's overlay is toggled by Update, based on its computed amount.
                if (effect.ParentEffectKeyHandler.Def.Key == "increase_monster_damage_percent_to_party")
                {
                    showOverlay = false;
                }
                if (showOverlay)
                {
                    AddEffectOverlay(effect);
                }
            }
            // CheckEffectRemovedForOverlay restores the def graphic when such a key is removed.
            if (effect.Data.ContainsKey("change_monster_graphic_id"))
            {
                monsterGraphic.LoadFromGraphicID(SafeRead.Int(effect.Data, "change_monster_graphic_id"));
            }
        }

        /// <summary>
        /// Builds the overlay from the key's data: graphic id, optional X/Y offsets, scale (default
        /// 1) and a bottom sort flag. The key is also marked as showing.
        /// </summary>
        private void AddEffectOverlay(EffectKey effect)
        {
            if (activeGraphicEffects == null)
            {
                activeGraphicEffects = new HashSet<EffectKey>();
            }
            activeGraphicEffects.Add(effect);
            int graphicId = SafeRead.Int(effect.Data, "active_graphic_id");
            GraphicDef def = GraphicFactory.Instance.GetGraphicDefByID(graphicId);
            float x = effect.Data.ContainsKey("active_graphic_x") ? (float)SafeRead.Double(effect.Data, "active_graphic_x") : 0;
            float y = effect.Data.ContainsKey("active_graphic_y") ? (float)SafeRead.Double(effect.Data, "active_graphic_y") : 0;
            float scale = effect.Data.ContainsKey("active_graphic_scale") ? (float)SafeRead.Double(effect.Data, "active_graphic_scale") : 1;
            bool isBottom = effect.Data.ContainsKey("active_graphic_sort") && SafeRead.GetString(effect.Data, "active_graphic_sort") == "bottom";
            AddOverlayGraphic(def, isBottom, scale, x, y);
        }

        /// <summary>
        /// Removes the overlay only for keys tracked as showing. Tag-conditional keys whose tag
        /// this monster lacks leave the overlay in place.
        /// </summary>
        private void CheckEffectRemovedForOverlay(EffectKeyCollection collection, EffectKey effect)
        {
            if (effect.Data.ContainsKey("active_graphic_id") && activeGraphicEffects != null && activeGraphicEffects.Contains(effect))
            {
                activeGraphicEffects.Remove(effect);
                bool hideOverlay = true;
                if (effect.ParentEffectKeyHandler.Def.AmountFuncName == "if_monster_has_tag"
                    && !monsterDef.Tags.Contains(SafeRead.GetString(effect.Data, "tag")))
                {
                    hideOverlay = false;
                }
                if (hideOverlay)
                {
                    RemoveEffectOverlay(effect);
                }
            }
            // Removing any graphic-changing key restores the def graphic, even if another such key
            // is still active.
            if (effect.Data.ContainsKey("change_monster_graphic_id"))
            {
                monsterGraphic.LoadFromGraphicID(monsterDef.Graphic);
            }
        }

        /// <summary>
        /// Looks the overlay up by graphic, bottom flag and scale. Offsets are not part of the
        /// match, so the values must equal those used when it was added.
        /// </summary>
        private void RemoveEffectOverlay(EffectKey effect)
        {
            int graphicId = SafeRead.Int(effect.Data, "active_graphic_id");
            GraphicDef def = GraphicFactory.Instance.GetGraphicDefByID(graphicId);
            float scale = effect.Data.ContainsKey("active_graphic_scale") ? (float)SafeRead.Double(effect.Data, "active_graphic_scale") : 1;
            bool isBottom = effect.Data.ContainsKey("active_graphic_sort") && SafeRead.GetString(effect.Data, "active_graphic_sort") == "bottom";
            RemoveOverlayGraphic(def, isBottom, scale);
        }

        /// <summary>
        /// Matches on graphic id, bottom flag and exact scale; the last match in the list wins.
        /// With createIfNotFound, a pooled drawable is set up with Count 0 and added as a child
        /// unless the monster is invisible. Callers must increment Count.
        /// </summary>
        public MonsterOverlay FindOverlay(GraphicDef def, bool isBottom, float scale, bool createIfNotFound, float xOffset=0, float yOffset=0)
        {
            MonsterOverlay overlay = null;
            foreach (MonsterOverlay currOverlay in overlayGraphics)
            {
                // Scale is compared exactly, so 2 and 2.0001 make separate overlays.
                if (currOverlay.Def.ID == def.ID && currOverlay.IsBottom == isBottom && currOverlay.Scale == scale)
                {
                    overlay = currOverlay;
                }
            }

            // Offsets only matter when creating; an existing match keeps its original offsets.
            if (overlay == null && createIfNotFound)
            {
                overlay = new MonsterOverlay();
                overlay.Def = def;
                overlay.Overlay = overlayGraphicPool.GetNextObject();
                overlay.Overlay.SetGraphicDef(def);
                overlay.Overlay.X = xOffset;
                overlay.Overlay.Y = yOffset;
                overlay.Overlay.MouseEnabled = false;
                overlay.Overlay.MouseChildren = false;
                overlay.Overlay.gotoAndPlay(0, Drawable.PlayMode.Forwards);

                // On console, the selection overlay starts dimmed until selected.
                if (GameSettings.IsConsole && overlay.Def == selectDef)
                {
                    overlay.Overlay.Alpha = unselectedAlpha;
                }
                else
                {
                    overlay.Overlay.Alpha = 1;
                }
                overlay.Overlay.ScaleX = overlay.Overlay.ScaleY = scale;
                overlay.Scale = scale;
                overlay.IsBottom = isBottom;
                overlay.XOffset = xOffset;
                overlay.YOffset = yOffset;
                // Invisible monsters keep overlays in the list only; RemoveInvisibility attaches
                // them later.
                if (!invisible)
                {
                    AddChildOverlay(overlay);
                }
                overlayGraphics.Add(overlay);
            }
            return overlay;
        }

        /// <summary>
        /// Top overlays go above everything; bottom overlays are inserted at the monster graphic's
        /// index, so they draw behind it.
        /// </summary>
        private void AddChildOverlay(MonsterOverlay overlay)
        {
            if (!overlay.IsBottom)
            {
                addChild(overlay.Overlay);
            }
            else
            {
                // Inserting at the graphic's index pushes the graphic up one place.
                addChildAt(overlay.Overlay, getChildIndex(monsterGraphic));
            }
        }

        /// <summary>
        /// Reference-counted: identical requests share one drawable. Two stuns with the same
        /// graphic give Count 2, and one removal leaves it shown.
        /// </summary>
        public MonsterOverlay AddOverlayGraphic(GraphicDef def, bool isBottom = false, float scale = 1, float xOffset=0, float yOffset=0)
        {
            MonsterOverlay overlay = FindOverlay(def, isBottom, scale, true, xOffset, yOffset);
            overlay.Count++;
            return overlay;
        }

        /// <summary>
        /// The drawable is released only when the count reaches zero; a zero count is left alone.
        /// </summary>
        public void RemoveOverlayGraphic(MonsterOverlay overlay)
        {
            if (overlay.Count > 0)
            {
                overlay.Count--;
                if (overlay.Count <= 0)
                {
                    RemoveOverlay(overlay, true);
                }
            }
        }

        /// <summary>
        /// Does nothing when no matching overlay exists.
        /// </summary>
        public void RemoveOverlayGraphic(GraphicDef def, bool isBottom = false, float scale = 1)
        {
            MonsterOverlay overlay = FindOverlay(def, isBottom, scale, false);
            if (overlay != null)
            {
                RemoveOverlayGraphic(overlay);
            }
        }

        /// <summary>
        /// Returns the drawable to the pool and clears the entry. Deactivate passes false because
        /// it is enumerating the list and clears it afterwards.
        /// </summary>
        private void RemoveOverlay(MonsterOverlay overlay, bool removeFromList)
        {
            overlay.Count = 0;
            overlay.Overlay.stop();
            overlay.Overlay.RemoveFromParent();
            overlay.Overlay.ClearSprite();
            overlayGraphicPool.ReturnObject(overlay.Overlay);
            overlay.Overlay = null;
            // With removeFromList false, the entry stays in the list with a null Overlay until the
            // caller clears it.
            if (removeFromList)
            {
                overlayGraphics.Remove(overlay);
            }
        }

        /// <summary>
        /// Sets the selection overlay's alpha and returns true only if the monster shows that
        /// overlay.
        /// </summary>
        public bool OnGamepadSelectionChanged(bool wasSelected)
        {
            selected = wasSelected;
            MonsterOverlay overlay = FindOverlay(selectDef, true, 1, false);
            if (overlay != null)
            {
                overlay.Overlay.Alpha = selected ? 1 : unselectedAlpha;
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// One shared overlay drawable plus the settings that identify it and a reference count.
        /// </summary>
        public class MonsterOverlay
        {
            public GraphicDef Def;
            public Drawable Overlay;
            public int Count;
            public bool IsBottom;
            public float Scale;
            public float XOffset;
            public float YOffset;
        }

        #endregion

        #region Extras

        /// <summary>
        /// Predicts the position after duration seconds at the current speed along the path.
        /// Blocking and regions are ignored. With no path or a finished one, the current position
        /// is returned.
        /// </summary>
        public Vector2 EstimatePositionIn(float duration)
        {
            if (movePath.Complete || !movePath.HasPath)
            {
                return new Vector2(X, Y);
            }
            else
            {
                return movePath.GetPositionIn(duration * GetCurrentSpeed());
            }
        }

        /// <summary>
        /// As an AttackDef source, the monster returns its def's attack.
        /// </summary>
        AttackDef CrusadersGame.GameUtils.ISource<AttackDef>.GetAs()
        {
            return MonsterDef.Attack;
        }

        #endregion

        #region Tags and Health Bar

        private bool isMouseOn;
        private SimpleTween fadeTagTween = new SimpleTween();

        /// <summary>
        /// Fades from the current alpha over 0.25 s, so a quick exit reverses a fade-in smoothly.
        /// </summary>
        private void FadeTag(bool show)
        {
            fadeTagTween.Init(alpha => tagDisplay.Alpha = alpha, SimpleTween.EaseLinear, tagDisplay.Alpha, show ? 1 : 0, 0.25f, false);
        }

        /// <summary>
        /// On mouse enter, moves the bar and tag into the parent at Z = ScreenHeight, so they draw
        /// above every monster. On exit they return to this monster. Each transition runs once per
        /// state change, and both reposition.
        /// </summary>
        private void BringToFront(bool mouseEnter)
        {
            if (mouseEnter && !isMouseOn)
            {
                isMouseOn = true;
                removeChild(healthBar);
                parent.addChild(healthBar);
                // ScreenHeight is used as the Z because Z is normally Y plus a small offset.
                healthBar.Z = GameSettings.ScreenHeight;
                removeChild(tagDisplay);
                parent.addChild(tagDisplay);
                tagDisplay.Z = GameSettings.ScreenHeight;
                PositionHealthBar();
            }
            else if (!mouseEnter && isMouseOn)
            {
                isMouseOn = false;
                parent.removeChild(healthBar);
                addChild(healthBar);
                parent.removeChild(tagDisplay);
                addChild(tagDisplay);
                PositionHealthBar();
            }
        }

        #endregion

        #region Constants and Defaults

        /// <summary>
        /// Fixed tuning values shared by all monsters.
        /// </summary>
        public static readonly double ATTACK_DISTANCE = 100;

        public static readonly double ATTACK_THRESHOLD = 250;

        public static readonly double MONSTER_TRANSITION_THRESHOLD = 50;

        /// <summary>
        /// Static monsters further left than -157 px are deactivated by UpdateMovement.
        /// </summary>
        public static readonly double MONSTER_SPAWN_X_OFFSCREEN = 157;

        /// <summary>
        /// Pixels kept between a ranged monster and its first target's attack point; see
        /// GetMinRangedX.
        /// </summary>
        public static readonly int MIN_RANGED_DISTANCE = 400;

        /// <summary>
        /// The speed used for every monster during the spawn transition, before area scale and
        /// spawn modifiers.
        /// </summary>
        public static readonly double BaseSpawnSpeed = 200;

        /// <summary>
        /// Who dealt the last blow. A default instance with all fields null marks deaths not caused
        /// by a hero, so reward effects are skipped.
        /// </summary>
        public struct LastHitInfo
        {
            public Hero Hero;
            public AttackDef AttackDef;
            public AttackDef ActiveChainedAttack;

            public LastHitInfo(Hero hero = null, AttackDef attackDef = null, AttackDef activeChainedAttack = null)
            {
                Hero = hero;
                AttackDef = attackDef;
                ActiveChainedAttack = activeChainedAttack;
            }
        }

        /// <summary>
        /// The monster's current target slots. FirstTarget is the slot with the largest base X.
        /// Clear unregisters this monster as an attacker from every slot.
        /// </summary>
        private class AttackTargetsHandler
        {
            private Monster parentMonster;
            private FormationSlot firstTarget;
            private List<FormationSlot> targets = new List<FormationSlot>();

            public AttackTargetsHandler(Monster parentMonster)
            {
                this.parentMonster = parentMonster;
            }

            public IEnumerable<FormationSlot> Targets { get { return targets; } }

            /// <summary>
            /// Wraps the index: with 3 targets, index 4 gives slot 1. An empty list gives null.
            /// </summary>
            public FormationSlot TargetAtIndex(int index)
            {
                if (targets.Count == 0)
                    return null;
                return targets[index % targets.Count];
            }

            public bool HasTargets { get { return targets.Count > 0; } }

            public FormationSlot FirstTarget { get { return firstTarget; } }

            /// <summary>
            /// Duplicates are not checked, so the same slot can be added twice.
            /// </summary>
            public void AddTarget(FormationSlot target)
            {
                targets.Add(target);
                // On ties the earlier slot stays first.
                if (firstTarget == null || target.SlotBasePosition.x > firstTarget.SlotBasePosition.x)
                {
                    firstTarget = target;
                }
            }

            /// <summary>
            /// Unregisters from every slot before emptying the list, so formation slots stop
            /// listing this monster.
            /// </summary>
            public void Clear()
            {
                foreach (FormationSlot target in targets)
                {
                    target.RemoveAttacker(parentMonster);
                }
                targets.Clear();
                firstTarget = null;
            }
        }

        /// <summary>
        /// Spreads damage evenly across DoTData.Time, paying DoTData.TickTime's share each tick.
        /// For example, 100 damage over 5 s with 1 s ticks pays 20 per tick.
        /// </summary>
        public class DamageOverTime
        {
            public AttackDef.DamageOverTimeData DoTData;
            public HeroAttackInstance.AttackSource AttackSource;
            private double damage;
            private float timeRemaining;

            public bool Complete { get { return timeRemaining <= 0; } }

            private float timeSinceLastDamage;

            public DamageOverTime(AttackDef.DamageOverTimeData doTData, HeroAttackInstance.AttackSource source, double dmg)
            {
                DoTData = doTData;
                AttackSource = source;
                damage = dmg;
                timeRemaining = doTData.Time;
                timeSinceLastDamage = 0;
            }

            /// <summary>
            /// Long frames are processed in tick-sized steps, so no tick is lost: a 2.5 s frame
            /// with 1 s ticks runs steps of 1, 1 and 0.5 and pays two ticks. Each remaining amount
            /// shrinks the next step, and the loop ends when the frame time is used up.
            /// </summary>
            public double Update(float timeElapsed)
            {
                double dmg = 0;
                var nextStep = timeElapsed;
                // Frames shorter than a tick are processed in one step.
                if (timeElapsed > DoTData.TickTime)
                {
                    nextStep = DoTData.TickTime;
                }
                while (timeElapsed > 0)
                {
                    if (timeRemaining > 0)
                    {
                        timeRemaining -= nextStep;
                        timeSinceLastDamage += nextStep;

                        // Subtracting TickTime instead of resetting carries leftover time into the
                        // next tick.
                        if (timeSinceLastDamage >= DoTData.TickTime)
                        {
                            timeSinceLastDamage -= DoTData.TickTime;
                            dmg += damage*(DoTData.TickTime/DoTData.Time);
                        }
                        // When the duration runs out mid-step, the unpaid share for the time
                        // between the last tick and the end is added. The total then matches
                        // damage.
                        if (timeRemaining < 0)
                        {
                            dmg += damage *((timeSinceLastDamage + timeRemaining) / DoTData.Time);
                            timeRemaining = 0;
                        }
                    }
                    
                    // The frame time left drives the loop; the step shrinks to fit the final part.
                    timeElapsed -= nextStep;
                    if (nextStep > timeElapsed)
                    {
                        nextStep = timeElapsed;
                    }
                }

                return dmg;
            }
        }

        #endregion

        #region Defines

        /// <summary>
        /// Selects which damage popup a hit uses. Click also fires the tutorial click event and is
        /// the only category that damages click-damage-only monsters.
        /// </summary>
        public enum MonsterDamageCategory
        {
            Click,
            DPS,
            Other,
        }

        #endregion

        #region SPECIAL

        /// <summary>
        /// Popup style for DamageMonster: text color and an optional custom graphic id.
        /// </summary>
        public struct CustomDamagePopup
        {
            public Color Color;
            public int? CustomGraphic;
        }

        /// <summary>
        /// Yellow popup style with no custom graphic.
        /// </summary>
        public static readonly CustomDamagePopup CritPopup = new CustomDamagePopup()
        {
            Color = Color.yellow,
        };

        #endregion

        #region Graphic Stuff

        /// <summary>
        /// When true, a text showing seconds alive floats above the monster and updates every
        /// frame.
        /// </summary>
        private bool timeAliveDebug;

        #endregion

        Drawable timeAliveText;

        /// <summary>
        /// Creates the label on first use, 100 px above the monster, then rewrites it.
        /// </summary>
        public void UpdateTimeAlive()
        {
            if (timeAliveText == null)
            {
                timeAliveText = new Drawable();
                addChild(timeAliveText);
                timeAliveText.Y = -100;
            }
            timeAliveText.SetText("Alive - " + timeAlive.ToString(), "Verdana12", "left", 1);
        }

        #region Destruct

        /// <summary>
        /// Shared by Deactivate and undead deaths. It drops on-hit tracking, queued damage, the
        /// heal timer, targets, the power-boost flare, the health bar and DoTs, then deactivates
        /// the special ability.
        /// </summary>
        public void ClearAliveInfo()
        {
            if (lastAttackIdEffectOnHero != null)
                lastAttackIdEffectOnHero.Clear();
            queuedDamageHelper.ClearQueuedDamage();
            healTimer.Stop();
            RemoveCurrentAttackTarget();
            if (powerBoostGraphic != null)
            {
                removeChild(powerBoostGraphic);
                powerBoostGraphic.gotoAndStop(0);
            }
            healthBar.Hide();
            activeDots.Clear();
            if (specialAbilityHandler != null)
            {
                specialAbilityHandler.Deactivate();
            }
        }

        #endregion

        /// <summary>
        /// Cleared by Activate and invoked last in Deactivate, so a listener registered for one
        /// life does not carry over to the next.
        /// </summary>
        public Action<Monster> OnDeactivate;
    }
}
