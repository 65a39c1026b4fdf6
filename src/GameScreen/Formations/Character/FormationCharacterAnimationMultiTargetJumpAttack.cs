using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>"split_sequence_multi_target": one jump and hit per target in turn, each with its own frame sequence, then back to the seat.</summary>
    public class FormationCharacterAnimationMultiTargetJumpAttack : FormationCharacterAnimationAttack
    {
        private List<MonsterTarget> turns;
        private int turn;

        protected override void Play()
        {
            turns = AliveTargets();
            turn = 0;
            NextTurn();
        }

        /// <summary>Jumps to the next target still alive and hits it; with none left, jumps back.</summary>
        private void NextTurn()
        {
            while (turn < turns.Count && !turns[turn].DamageWillHit())
            {
                turn++;
            }
            if (turn >= turns.Count)
            {
                JumpBackAndFinish();
                return;
            }
            MonsterTarget target = turns[turn];
            RunningAttackSequence = Attack.AttackDef.AnimationInfo.GetAttackFrameSequence(turn, false) ?? Attack.AttackDef.AnimationInfo.GetAttackFrameSequence(0, false);
            turn++;
            TargetInfo hit = QueueHit(target);
            target.UpdatePosition();
            JumpTo(target.X - StandOff, target.Y, () => Swing(() => Hit(hit), NextTurn));
        }
    }
}
