using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationAttack : FormationCharacterAnimation
    {
        public AttackDef.AttackFrameSequence RunningAttackSequence { get; set; }

        public class TargetInfo
        {
            public MonsterTarget Target { get; set; }
            public double DamageModifier { get; set; }
            public QueuedDamageToken QueuedDamage { get; set; }
        }
    }
}
