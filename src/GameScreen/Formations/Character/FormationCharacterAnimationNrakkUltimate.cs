/*
 * Computes Nrakk's ultimate damage once, then hands it to the whirl base's Start with the attack's
 * own target source.
 */
using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>Nrakk's ultimate (NRAKK_ULT): the whirl on every monster of the attack's targets.</summary>
    public class FormationCharacterAnimationNrakkUltimate : FormationCharacterAnimationWhirlAttack
    {
        public void Start(AnimationSequencesDef sequences, HeroAttackInstance attack, Action<bool> onFinished)
        {
            // Damage is computed for a single target, uses fielded status and counts this attack
            // only, not chained ones. That one value is passed for all of TargetSource.
            double damage = attack.Hero.AttackDamage(attack.AttackDef, Hero.FieldedMode.UseFieldedStatus, Hero.TargetsMode.ForSingleTarget, Hero.ChainedAttacksMode.ThisAttackOnly);
            Start(sequences, attack, attack.TargetSource, damage, onFinished);
        }
    }
}
