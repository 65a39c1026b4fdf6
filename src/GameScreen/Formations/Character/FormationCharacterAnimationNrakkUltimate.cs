using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationNrakkUltimate : FormationCharacterAnimation
    {
        public void Start(AnimationSequencesDef sequences, HeroAttackInstance attack, Action<bool> onFinished) { throw new NotImplementedException(); }
    }
}
