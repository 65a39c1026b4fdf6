using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationAttack : FormationCharacterAnimation
    {
        public AttackDef.AttackFrameSequence RunningAttackSequence { get; private set; }

        public class TargetInfo
        {
            public MonsterTarget Target { get; private set; }
            public double DamageModifier { get; private set; }
            public QueuedDamageToken QueuedDamage { get; set; }
        }
    }
}
