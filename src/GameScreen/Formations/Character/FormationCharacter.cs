using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>
    /// The figure standing in a formation slot: the seated hero's graphic. Each frame it runs its
    /// animation, counts down the hero's cooldowns and starts the hero's attack when it is ready.
    /// </summary>
    public class FormationCharacter : Drawable
    {
        /// <summary>One animation of each type, made on first use and kept.</summary>
        private readonly Dictionary<Type, FormationCharacterAnimation> animations = new Dictionary<Type, FormationCharacterAnimation>();
        /// <summary>The hero the running animation plays for.</summary>
        private Hero animationHero;

        public FormationCharacter(FormationSlot slot)
        {
            ParentSlot = slot;
        }

        public FormationSlot ParentSlot { get; private set; }
        public FormationCharacterAnimation ActiveAnimation { get; private set; }

        internal CrusadersGameController Controller { get { return ParentSlot.Formation.Campaign.GameController; } }

        private bool AnimationRunning { get { return ActiveAnimation != null && ActiveAnimation.Running; } }

        /// <summary>
        /// One frame: a running animation goes on (it is cancelled when its hero left the slot or
        /// went down); a fielded hero's cooldowns go down and its attack starts when ready.
        /// </summary>
        internal void Update(float timeElapsed)
        {
            Hero hero = ParentSlot.GetHero();
            if (AnimationRunning && (hero == null || !hero.Alive || hero != animationHero))
            {
                CancelAnimation();
            }
            if (AnimationRunning)
            {
                ActiveAnimation.Update(timeElapsed);
            }
            if (hero == null || !hero.Alive || hero.Level <= 0 || Controller.Transistioning)
            {
                return;
            }
            CountDown(hero.Attack, timeElapsed);
            CountDown(hero.Ultimate, timeElapsed);
            if (hero.Attack != null && hero.Attack.Ready && !hero.Attack.Active && !AnimationRunning)
            {
                // With no target yet the attack does not start; it is tried again next frame.
                HeroAttackInstance.GetNewAttack(Controller, this, hero, hero.Attack, true).Start((finished, attack) => { });
            }
        }

        /// <summary>Starts the hero's ultimate when it is ready, cancelling a running attack; false when it did not start.</summary>
        internal bool FireUltimate()
        {
            Hero hero = ParentSlot.GetHero();
            if (hero == null || !hero.Alive || hero.Level <= 0 || hero.Ultimate == null || !hero.Ultimate.Ready || hero.Ultimate.Active || Controller.Transistioning)
            {
                return false;
            }
            CancelAnimation();
            return HeroAttackInstance.GetNewAttack(Controller, this, hero, hero.Ultimate, false).Start((finished, attack) => { });
        }

        /// <summary>Starts the figure's animation of type T for the attack, cancelling the running one.</summary>
        public void StartAttackAnimation<T>(AnimationSequencesDef sequences, HeroAttackInstance attack, MonsterTargetSource targets, double baseDamage, Action<bool> onFinished) where T : FormationCharacterAnimationAttack, new()
        {
            T animation = GetAnimation<T>(true);
            CancelAnimation();
            animation.Start(sequences, attack, targets, baseDamage, onFinished);
            SetAnimation(animation);
        }

        /// <summary>The figure's animation of type T; when missing, made if create, else null.</summary>
        public T GetAnimation<T>(bool create) where T : FormationCharacterAnimation, new()
        {
            FormationCharacterAnimation animation;
            if (!animations.TryGetValue(typeof(T), out animation) && create)
            {
                animation = new T { Character = this };
                animations.Add(typeof(T), animation);
            }
            return (T)animation;
        }

        /// <summary>Makes the (already started) animation the running one; a different running one is cancelled.</summary>
        public void SetAnimation(FormationCharacterAnimation animation)
        {
            if (animation != ActiveAnimation)
            {
                CancelAnimation();
            }
            ActiveAnimation = animation;
            animationHero = ParentSlot.GetHero();
        }

        /// <summary>Cooldowns count down to the ready mark, not below it.</summary>
        private static void CountDown(AttackDef attack, float timeElapsed)
        {
            if (attack != null)
            {
                attack.CooldownTimer = Math.Max(0, attack.CooldownTimer - timeElapsed);
            }
        }

        /// <summary>Cancels the running animation (its onFinished(false)); the figure is back at its seat.</summary>
        private void CancelAnimation()
        {
            if (AnimationRunning)
            {
                X = ParentSlot.SlotBasePosition.x;
                Y = ParentSlot.SlotBasePosition.y;
                ActiveAnimation.Cancel();
            }
        }
    }
}
